/*
 * A parameterless Zenject signal, fired when the daily reward icon is clicked.
 */
using Zenject;

namespace Torrotro.Gui
{
	public class RewardSignal
	{
		public class OnIconClick : Signal<OnIconClick>
		{
		}
	}
}
