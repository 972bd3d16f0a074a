/*
 * Shows the daily reward icon with a countdown label. Listen resets the label to "..." and routes
 * clicks on the object to the icon-click signal. Refresh shows the remaining time and pulses the
 * icon, Done pulses it faster and sets a final text, and Error only replaces the text.
 */
using Acme.Utils;
using DG.Tweening;
using UnityEngine;

namespace Torrotro.Gui
{
	public class DailyRewardIconView : MonoBehaviour
	{
		[SerializeField]
		public UILabel Countdown;

		[SerializeField]
		public UISprite Icon;

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}

		public void Listen(RewardSignal.OnIconClick onIconClick)
		{
			Countdown.text = "...";

			UIEventListenerHelper.ListenClick(gameObject, onIconClick.Fire);

			// Turning the object off and on again runs OnDisable and OnEnable on its components.
			gameObject.SetActive(false);
			gameObject.SetActive(true);
		}

		public void Unlisten()
		{
			UIEventListenerHelper.UnlistenClick(gameObject);
			Countdown.text = "...";
		}

		public void Refresh(long delay)
		{
			// The remaining delay is formatted by LongUtils.FormatTime.
			Countdown.text = LongUtils.FormatTime(delay);

			// The pulse shrinks the icon to 0.9 over 0.75 s, then springs back to 1 in 0.1 s.
			var sequence = DOTween.Sequence();
			sequence.Append(Icon.transform.DOScale(0.9f, 0.75f));
			sequence.Append(Icon.transform.DOScale(1f, 0.1f));
		}

		public void Done(string text)
		{
			var sequence = DOTween.Sequence();
			sequence.Append(Icon.transform.DOScale(0.9f, 0.3f));
			sequence.Append(Icon.transform.DOScale(1f, 0.1f));
			Countdown.text = text;
		}

		public void Error(string text)
		{
			Countdown.text = text;
		}
	}
}
