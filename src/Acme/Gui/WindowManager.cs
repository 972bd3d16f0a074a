/*
 * Turns each window type into an OpenSignal<T>. Firing it resolves T through the factory and
 * pushes it onto the navigation stack, either hiding the current window (Window) or opening over
 * it (PopUp). Each call creates a new signal with its own listener.
 */
using Zenject;

namespace Acme.Gui
{
	public class WindowManager
	{
		private readonly NavigationStack stack;
		private readonly PrefabsFactory factory;
		private readonly NavigationSignal.OnBack onBack;

		[Inject]
		public WindowManager(NavigationStack stack, PrefabsFactory factory, NavigationSignal.OnBack onBack)
		{
			this.stack = stack;
			this.factory = factory;
			this.onBack = onBack;
		}
		
		private void Open<T>() where T : IWindowController
		{
			// The controller is resolved again on every firing, so the container binding decides
			// whether it is a new instance.
			stack.Push(factory.Get<T>());
		}
		
		private void Over<T>() where T : IWindowController
		{
			stack.PushOver(factory.Get<T>());
		}

		public OpenSignal<T> Window<T>() where T : IWindowController
		{
			OpenSignal<T> signal = new OpenSignal<T>();
			signal.Listen(Open<T>);
			return signal;
		}

		public OpenSignal<T> PopUp<T>() where T : IWindowController
		{
			OpenSignal<T> signal = new OpenSignal<T>();
			signal.Listen(Over<T>);
			return signal;
		}
	}
}
