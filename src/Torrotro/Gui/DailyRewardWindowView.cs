/*
 * Runs the daily reward chest pick. Listen subscribes each chest with its array index as its id
 * and plays its gift intro, then hides the close button and wires it to the close action. After a
 * pick, Open gives every chest its reward and sprite. ShowClose later fades the close button in.
 * Dispose clears the close handler and unsubscribes every chest.
 */
using System;
using Acme.NguiDOTween;
using Acme.Rewards;
using Acme.Utils;
using DG.Tweening;
using UnityEngine;

namespace Torrotro.Gui
{
	public class DailyRewardWindowView : MonoBehaviour
	{
		[Header("Sprites")]
		[SerializeField]
		private string _gift;

		[SerializeField]
		private string[] _colored;

		[SerializeField]
		private string[] _blackAndWhite;

		[SerializeField]
		private UIButton _close;

		[SerializeField]
		private RewardChest[] _chests;

		[SerializeField]
		private UILabel _message;

		public void Dispose()
		{
			_close.onClick.Clear();
			Unlisten();
		}

		public void Listen(Action<int> onChestClick, Action closeAction)
		{
			for (int i = 0, n = _chests.Length; i < n; i++)
			{
				_chests[i].Subscribe(onChestClick, i, _gift);
			}

			// The close button stays hidden until ShowClose.
			_close.gameObject.SetActive(false);
			UIEventListenerHelper.ListenClick(_close.gameObject, closeAction);
		}

		public void Unlisten()
		{
			for (int i = 0, n = _chests.Length; i < n; i++)
			{
				_chests[i].UnSubscribe();
			}
		}

		public void Open(int winner, Reward[] rewards)
		{
			// rewards[0] always goes to the winner, and the other chests take rewards[1], [2]… in
			// chest order. With 3 chests and winner 1, chest 0 gets rewards[1], chest 1 gets
			// rewards[0] and chest 2 gets rewards[2]. So rewards needs at least as many entries as
			// there are chests.
			int itemsIndex = 1;
			for (int i = 0, n = _chests.Length; i < n; i++)
			{
				if (winner == i)
				{
					Chest(i, true, rewards[0]);
				}
				else
				{
					Chest(i, false, rewards[itemsIndex]);
					itemsIndex++;
				}
			}
		}

		private void Chest(int i, bool winner, Reward reward)
		{
			_chests[i].Open(GetRewardSprite(reward, winner), GetRewardText(reward), winner);
		}

		public void ShowClose()
		{
			_close.gameObject.SetActive(true);
			_close.CacheDefaultColor();
			// Alpha starts at 0 and reaches 1 over 1 s, after a 2 s delay.
			new AnimateAlpha(_close.GetComponent<UIWidget>(), 0f, 1f, 1f, 2f);
		}

		public void SetAdvice(string advice)
		{
			_message.text = advice;
		}

		#region Getters
		/// <summary>
		/// Coins, CoinsMedium and CoinsLarge map to indexes 0–2, and any other kind uses 0. The
		/// winner gets the coloured sprite and the others get the black-and-white one, so both
		/// arrays need at least 3 entries.
		/// </summary>
		private string GetRewardSprite(Reward reward, bool colored)
		{
			int index = 0;
			switch (reward.Kind)
			{
				case RewardType.Coins:
					index = 0;
					break;
				case RewardType.CoinsMedium:
					index = 1;
					break;
				case RewardType.CoinsLarge:
					index = 2;
					break;
			}
			return colored ? _colored[index] : _blackAndWhite[index];
		}

		private static string GetRewardText(Reward reward)
		{
			return reward.Amount.ToString();
		}
		#endregion

		/// <summary>
		/// Sets the start alpha at once, then tweens it. The tween's Set callback keeps this
		/// instance referenced while it runs.
		/// </summary>
		private class AnimateAlpha
		{
			private readonly UIWidget _widget;

			public AnimateAlpha(UIWidget widget, float from, float to, float duration, float delay = 0f)
			{
				_widget = widget;
				widget.alpha = from;

				DOVirtual
					.Float(from, to, duration, Set)
					.SetDelay(delay);
			}

			private void Set(float value)
			{
				_widget.alpha = value;
			}
		}
	}
}
