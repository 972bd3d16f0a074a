/*
 * A bundle of the nine signals the option panel fires or listens to, built by Zenject constructor
 * injection and exposed as readonly fields.
 */
using Acme.Advertise.Signals;
using Zenject;

namespace Torrotro.Gui
{
	public class OptionPanelSignals
	{
		public readonly GameSignal.NoAdsClick NoAdsClick;
		public readonly AdvertiseSignal.OnNoAdsObtained OnNoAdsObtained;
		public readonly GameSignal.UndoClick UndoClick;
		public readonly GameSignal.PipetteClick PipetteClick;
		public readonly GameSignal.CompleteClick CompleteClick;
		public readonly GameSignal.CompletePickedUp CompletePickedUp;
		public readonly GameSignal.ExitGameClick ExitGameClick;
		public readonly GameSignal.Pipette Pipette;
		public readonly GameSignal.ChangeColor ChangeColor;

		/// <summary>
		/// Zenject resolves parameters by type, so their order, which differs from the field order,
		/// does not matter.
		/// </summary>
		[Inject]
		public OptionPanelSignals(
			GameSignal.NoAdsClick NoAdsClick, 
			AdvertiseSignal.OnNoAdsObtained OnNoAdsObtained,
			GameSignal.UndoClick UndoClick, 
			GameSignal.PipetteClick PipetteClick, 
			GameSignal.ExitGameClick ExitGameClick,
			GameSignal.CompleteClick CompleteClick,
			GameSignal.CompletePickedUp CompletePickedUp,
			GameSignal.Pipette pipette,
			GameSignal.ChangeColor changeColor)
		{
			this.NoAdsClick = NoAdsClick;
			this.OnNoAdsObtained = OnNoAdsObtained;
			this.UndoClick = UndoClick;
			this.PipetteClick = PipetteClick;
			this.ExitGameClick = ExitGameClick;
			this.CompleteClick = CompleteClick;
			this.CompletePickedUp = CompletePickedUp;
			Pipette = pipette;
			ChangeColor = changeColor;
		}
	}
}
