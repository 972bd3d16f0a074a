/*
 * One reward chest in the daily pick. Subscribe wires a click that passes the chest id, then plays
 * Show: the gift icon grows in, staggered by index, the background turns coloured and the label is
 * hidden. Open stores the final image and amount, then plays the winner or the regular sequence.
 * In both sequences, the moment the icon shrinks to zero, Swap replaces the sprite and pops in the
 * amount label. A static counter shared by all chests staggers the regular chests' start.
 */
using System;
using Acme.NguiDOTween;
using Acme.Utils;
using DG.Tweening;
using UnityEngine;
using Torrotro.Coloring.Utils;

namespace Torrotro.Gui
{
	public class RewardChest : MonoBehaviour
	{
		[SerializeField]
		private UILabel _label;

		[SerializeField]
		private UISprite _labelBackground;

		[SerializeField]
		private UISprite _icon;

		[SerializeField]
		private UISprite _rays;

		[SerializeField]
		private UISprite _background;

		/// <summary>
		/// The counter is static, so every chest instance shares it. It counts regular openings 0,
		/// 1, then wraps back to 0.
		/// </summary>
		private static float _index;
		private string _image = string.Empty;
		private string _reward = string.Empty;
		private readonly Color _backgroundColored = ColorUtils.FromHex("#00D1C7FF");
		private readonly Color _backgroundBlackAndWhite = ColorUtils.FromHex("#AAAAAAFF");

		public void UnSubscribe()
		{
			gameObject.UnlistenClick();
		}

		public void Subscribe(Action<int> onClick, int id, string gift)
		{
			gameObject.ListenClick(onClick, id);
			Show(id, gift);
		}

		private void SetIcon(string icon, float scale)
		{
			_icon.spriteName = icon;

			var atlasSprite = _icon.GetAtlasSprite();
			// The widget size is the atlas sprite size times scale. For example, 200×160 at 0.45
			// gives 90×72.
			_icon.width = Mathf.RoundToInt(atlasSprite.width * scale);
			_icon.height = Mathf.RoundToInt(atlasSprite.height * scale);
		}

		#region Animations
		public void Show(int index, string gift)
		{
			SetIcon(gift, 0.45f);
			// A near-zero start scale lets the elastic tween grow the icon in.
			_icon.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

			var sequence = DOTween.Sequence();
			// Chest 2 starts after 0.5 s, which staggers the intro across the chests.
			sequence.Append(_icon.transform.DOScale(1f, 1.75f)
				.SetDelay(0.25f * index)
				.SetEase(Ease.OutElastic));

			new AnimateColor(_background, _backgroundBlackAndWhite, _backgroundColored, 1.75f);

			SwitchLabel(false);
		}

		public void Swap()
		{
			SetIcon(_image, 0.8f);

			_label.transform.localScale = new Vector3(0f, 0f, 0f);
			_labelBackground.transform.localScale = new Vector3(0f, 0f, 0f);

			var sequence = DOTween.Sequence();
			sequence.Insert(0f, _labelBackground.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack));
			sequence.Insert(0f, _label.transform.DOScale(1f, 0.75f).SetEase(Ease.OutBack));
			// Both label parts start at zero scale and grow together after a 0.25 s delay.
			sequence.SetDelay(0.25f);

			ShowLabel(_reward);
		}

		public void Open(string image, string reward, bool winner)
		{
			_image = image;
			_reward = reward;

			// Completing any running icon tween first, such as Show's grow-in, gives the reveal a
			// known starting scale.
			_icon.transform.DOKill(true);

			var sequence = DOTween.Sequence();

			if (winner)
			{
				Winner(sequence);
			}
			else
			{
				Regular(sequence);
			}
		}

		private void Regular(Sequence sequence)
		{
			sequence.Append(_icon.transform
				.DOScale(0f, 0.5f)
				.SetEase(Ease.InSine)
				.OnComplete(Swap));

			sequence.Append(_icon.transform
				.DOScale(1f, 0.75f)
				.SetEase(Ease.OutBack));

			// Non-winning chests fade their background back to grey.
			new AnimateColor(_background, _backgroundColored, _backgroundBlackAndWhite, 1f);

			// The first regular chest opens with no delay and the second after 0.25 s. Reaching 2
			// resets the count for the next pick. The float compare uses a tolerance.
			sequence.SetDelay(0.25f * _index);
			_index++;
			if (Math.Abs(_index - 2) < 0.01f)
			{
				_index = 0;
			}
		}

		/// <summary>
		/// The winner eases down to 0.75, shrinks to zero (where Swap runs), then grows back to 1,
		/// taking 1.75 s in total.
		/// </summary>
		private void Winner(Sequence sequence)
		{
			sequence.Append(_icon.transform
				.DOScale(0.75f, 0.75f)
				.SetEase(Ease.OutSine));

			sequence.Append(_icon.transform
				.DOScale(0f, 0.5f)
				.SetEase(Ease.InSine)
				.OnComplete(Swap));

			sequence.Append(_icon.transform
				.DOScale(1f, 0.5f)
				.SetEase(Ease.OutBack));
		}
		#endregion

		private void ShowLabel(string text)
		{
			_label.text = text;
			SwitchLabel(true);
		}

		private void SwitchLabel(bool value)
		{
			_label.gameObject.SetActive(value);
			_labelBackground.gameObject.SetActive(value);
		}
	}
}
