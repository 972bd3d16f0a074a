/*
 * Groups the exit dialog's three signals (open click, accept and cancel) so a controller receives
 * them through one injected object; the fields are readonly after construction.
 */
using Zenject;

namespace Torrotro.Gui
{
	public class ExitGameSignals
	{
		public readonly GameSignal.ExitGameClick Click;
		public readonly GameSignal.ExitGameAcceptClick Accept;
		public readonly GameSignal.ExitGameCancelClick Cancel;

		[Inject]
		public ExitGameSignals(GameSignal.ExitGameClick click, GameSignal.ExitGameAcceptClick accept, GameSignal.ExitGameCancelClick cancel)
		{
			Click = click;
			Accept = accept;
			Cancel = cancel;
		}
	}
}
