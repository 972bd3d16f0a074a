/*
 * An in-game toolbar. Construct stores the signal bundle, and Subscribe must come after it: it
 * makes the home, no-ads, undo, complete and pipette controls fire their signals, and listens to
 * the Pipette and ChangeColor signals. UnSubscribe undoes each of these steps. Destroy
 * unsubscribes before destroying the object.
 */
using System;
using Acme.Utils;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
	public class OptionPanelView : MonoBehaviour
	{
		[SerializeField]
		private UIButton home;
		[SerializeField]
		private UIButton noAds;
		[SerializeField]
		private UISprite pipette;
		[SerializeField]
		private UIButton undo;
		[SerializeField]
		private UIButton complete;
		[SerializeField]
		private Color _selected;
		[SerializeField]
		private Color _deselected;

		private OptionPanelSignals signals;

		[Inject]
		public void Construct(OptionPanelSignals optionPanelSignals)
		{
			signals = optionPanelSignals;
		}

		public void Subscribe()
		{
			home.onClick.Add(new EventDelegate(signals.ExitGameClick.Fire));
			
			// The no-ads button may be absent; when it is null, it is skipped here and in
			// UnSubscribe.
			if (noAds != null)
			{
				noAds.onClick.Add(new EventDelegate(signals.NoAdsClick.Fire));
			}
			undo.onClick.Add(new EventDelegate(signals.UndoClick.Fire));
			complete.onClick.Add(new EventDelegate(signals.CompleteClick.Fire));
			pipette.gameObject.ListenClick(signals.PipetteClick.Fire);
			// Both signals route to UsePipette, which ignores the colour and only deselects the
			// pipette icon.
			signals.Pipette.Listen(UsePipette);
			signals.ChangeColor.Listen(UsePipette);
		}

		public void UnSubscribe()
		{
			home.onClick.Clear();
			if (noAds != null)
			{
				noAds.onClick.Clear();
			}
			undo.onClick.Clear();
			complete.onClick.Clear();
			pipette.gameObject.UnlistenClick();
			// Passing the same method group lets the signal match and remove the listeners added
			// in Subscribe.
			signals.Pipette.Unlisten(UsePipette);
			signals.ChangeColor.Unlisten(UsePipette);
		}

		public void CompleteButtonState(bool visible)
		{
			complete.gameObject.SetActive(visible);
		}

		public void Destroy()
		{
			UnSubscribe();
			DestroyImmediate(gameObject);
		}

		public void UsePipette(Color color)
		{
			SelectPipette(false);
		}

		public void SelectPipette(bool state)
		{
			// true uses the _selected tint and false uses _deselected.
			pipette.color = !state ? _deselected : _selected;
		}
	}
}
