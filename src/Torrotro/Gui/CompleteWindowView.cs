/*
 * Drives the end-of-picture reward window by animating progress from zero up to the earned value
 * and then revealing the outcome. Construct must run before Subscribe, because Subscribe wires the
 * cancel, accept and video buttons to the injected signals. Show stores the reward and resets the
 * widgets. It then starts one DOTween float tween that calls SetProgress on every update and
 * Complete at the end. The tween is kept in a field so that Force can finish it early. Close
 * clears the button handlers and destroys the window.
 */
using Acme.NguiDOTween;
using Acme.Rewards;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using Torrotro.Coloring.Utils;
using Zenject;

namespace Torrotro.Gui
{
	public class CompleteWindowView : MonoBehaviour
	{
		[SerializeField]
		private UIProgressBar progressBar;

		[SerializeField]
		private UISprite progressBarForeground;

		[SerializeField]
		private UILabel progress;

		[SerializeField]
		private UISprite[] coins;

		[SerializeField]
		private UILabel coinsLabel;

		[SerializeField]
		private UILabel advice;

		[SerializeField]
		private UIButton video;

		[SerializeField]
		private UISprite bubble;

		[SerializeField]
		private UIButton cancel;

		[SerializeField]
		private UIButton accept;

		[SerializeField]
		private AnimationCurve ease;

		[SerializeField]
		private AnimationCurve elastic;

		public bool IsAnimationDone;

		private Tweener tweener;

		private const string PROGRESS_FEW = "pictureProgress.Window.ProgressFew";
		private const string PROGRESS_BEFORE = "pictureProgress.Window.ProgressBefore";
		private const string PROGRESS_AFTER = "pictureProgress.Window.ProgressAfter";

		private CompleteWindowSignals signals;
		private ProgressReward progressReward;

		/// <summary>
		/// Zenject injects the signals here, so they are set before Subscribe adds the button
		/// handlers that fire them.
		/// </summary>
		[Inject]
		public void Construct(CompleteWindowSignals signals)
		{
			this.signals = signals;
		}

		public void Subscribe()
		{
			cancel.onClick.Add(new EventDelegate(signals.CancelClick.Fire));
			accept.onClick.Add(new EventDelegate(signals.PickUpClick.Fire));
			video.onClick.Add(new EventDelegate(signals.VideoClick.Fire));

			// Open puts the window in its hidden start state before any Show call.
			Open();
		}

		/// <summary>
		/// Hides the video button, the bubble and every coin, with each coin's alpha at zero.
		/// SetProgress only fades in coins that are inactive, so this reset lets a second Show
		/// animate them again.
		/// </summary>
		public void Open()
		{
			bubble.gameObject.SetActive(false);
			video.gameObject.SetActive(false);

			for (int i = 0, length = coins.Length; i < length; i++)
			{
				coins[i].gameObject.SetActive(false);
				coins[i].alpha = 0f;
			}
		}

		public void Force()
		{
			if (IsAnimationDone == false)
			{
				if (tweener != null)
				{
					// Kill(true) completes the tween before killing it. The bar jumps to its end
					// value and OnComplete still runs Complete.
					tweener.Kill(true);
				}
			}
		}

		public void Doubled()
		{
			// Needs Show to have stored the reward first. For example, a Reward of 15 shows "+30".
			coinsLabel.text = "+" + (2 * progressReward.Reward);
		}

		public void HideVideo()
		{
			// Completing any running tweens first makes the exit animations start from the final
			// entry poses.
			video.transform.DOKill(true);
			bubble.transform.DOKill(true);

			// Clearing the click list stops the video signal from firing a second time.
			video.onClick.Clear();

			bubble.transform
				.DORotate(new Vector3(0f, 0f, 90f), 0.5f)
				.SetEase(Ease.InSine);

			bubble.transform
				.DOScale(new Vector3(0f, 0f, 0f), 0.5f)
				.SetEase(Ease.InBack);

			video.transform
				.DORotate(new Vector3(0f, 90f, 0f), 0.6f)
				.SetDelay(0.2f)
				.SetEase(Ease.InBack);
		}

		public void Show(ProgressReward progressReward)
		{
			this.progressReward = progressReward;
			float progress = progressReward.Progress;

			Open();

			IsAnimationDone = false;

			advice.text = LanguageManager.Instance.GetTextValue(PROGRESS_BEFORE);

			// The duration grows with progress: 0.5 takes 3 + 2 = 5 s and 1.0 takes 7 s.
			tweener = DOVirtual
				.Float(0f, progress, 3f + 4f * progress, SetProgress)
					.SetEase(ease)
					.OnComplete(Complete);
		}

		public void Complete()
		{
			IsAnimationDone = true;

			// With no whole coin earned, only the advice changes and the video offer stays hidden.
			if (progressReward.Reward < 1)
			{
				advice.text = LanguageManager.Instance.GetTextValue(PROGRESS_FEW);
			}
			else
			{
				advice.text = LanguageManager.Instance.GetTextValue(PROGRESS_AFTER);
				video.gameObject.SetActive(true);
				// The button starts edge-on (90° about Y), so rotating to zero flips it into view.
				video.transform.localEulerAngles = new Vector3(0f, 90f, 0f);

				video.transform
					.DORotate(new Vector3(0f, 0f, 0f), 1f)
					.SetEase(elastic);

				var from = ColorUtils.FromHex("#00833DFF");
				var to = ColorUtils.FromHex("#00A55FFF");

				new AnimateColor(video.GetComponent<UISprite>(), from, to, 1f, elastic);

				bubble.gameObject.SetActive(true);
				// The bubble starts at zero scale and -90°, then spins and grows in after a 0.75 s
				// delay.
				bubble.transform.localScale = new Vector3(0f, 0f, 0f);
				bubble.transform.localEulerAngles = new Vector3(0f, 0f, -90f);

				bubble.transform
					.DORotate(new Vector3(0f, 0f, 0f), 2f)
					.SetDelay(0.75f)
					.SetEase(Ease.OutElastic);

				bubble.transform
					.DOScale(new Vector3(1f, 1f, 1f), 1.25f)
					.SetDelay(0.75f)
					.SetEase(Ease.OutBack);
			}
		}

		/// <summary>
		/// Runs on every tween update, with value going from 0 to the reward's progress.
		/// </summary>
		public void SetProgress(float value)
		{
			progressBar.value = value;

			// Floors the percentage, so 0.456 shows "45%".
			progress.text = Mathf.FloorToInt(value * 100) + "%";

			int reward = progressReward.CurvedReward(value);
			// A "+" is added only to non-zero rewards.
			coinsLabel.text = (reward != 0 ? "+" : string.Empty) + reward.ToString();

			// The number of visible coins follows the value shaped by the ease curve. With 10
			// coins, value 0.5 and ease 0.8, round(4.0) gives 4 coins.
			for (int i = 0, n = Mathf.RoundToInt(value * coins.Length * ease.Evaluate(value)); i < n; i++)
			{
				// Only newly activated coins start a fade-in, so repeated updates do not restart
				// earlier coins.
				if (coins[i].gameObject.activeSelf == false)
				{
					coins[i].gameObject.SetActive(true);
					new AnimateAlpha(coins[i]);
				}
			}
		}

		public void Close()
		{
			cancel.onClick.Clear();
			accept.onClick.Clear();
			video.onClick.Clear();

			// Handlers are cleared before the object is destroyed at once.
			DestroyImmediate(gameObject);
		}
	}
}
