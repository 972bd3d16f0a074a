/*
 * Bundles the five completion-window signals (open click, pick-up click, cancel click, video click
 * and picked-up event) into one object that Zenject builds with each signal injected, so a
 * controller can take them as a single dependency.
 */
using Zenject;

namespace Torrotro.Gui
{
	public class CompleteWindowSignals
	{
		public GameSignal.CompleteClick Open;
		public GameSignal.CompletePickUpClick PickUpClick;
		public GameSignal.CompleteCancelClick CancelClick;
		public GameSignal.CompleteVideoClick VideoClick;
		public GameSignal.CompletePickedUp PickedUp;

		[Inject]
		public CompleteWindowSignals(GameSignal.CompleteClick Open, GameSignal.CompletePickUpClick PickUpClick, GameSignal.CompleteCancelClick CancelClick, GameSignal.CompleteVideoClick VideoClick, GameSignal.CompletePickedUp PickedUp)
		{
			this.Open = Open;
			this.PickUpClick = PickUpClick;
			this.CancelClick = CancelClick;
			this.VideoClick = VideoClick;
			this.PickedUp = PickedUp;
		}
	}
}
