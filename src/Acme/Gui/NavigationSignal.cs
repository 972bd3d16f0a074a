/*
 * Declares the navigation signals and OpenSignal<T>, a signal with one listener. Listen replaces
 * any earlier listener, Fire calls the listener only if one is set, and LateDispose clears it.
 */
using ModestTree;
using Zenject;

namespace Acme.Gui
{
	public class NavigationSignal
	{
		public class SetRoot : Signal<NavigationSignal.SetRoot, IWindowController> { }
		public class OnBack : Signal<NavigationSignal.OnBack> { }
	}

	public class OpenSignal<T> : ISignal, ILateDisposable where T : IWindowController
	{
		public delegate void Listener<L>() where L : IWindowController;
		private Listener<T> _listener;

		private bool _hasDisposed;

		public void Listen(Listener<T> listener)
		{
			_listener = listener;
		}

		public void Unlisten()
		{
			_listener = null;
		}

		void ILateDisposable.LateDispose()
		{
			// Disposing the same signal a second time fails this assertion.
			Assert.That(!_hasDisposed, "Tried to dispose signal '{0}' twice", GetType().Name);

			_hasDisposed = true;
			_listener = null;
		}

		public void Fire()
		{
			if (_listener != null)
				_listener();
		}
	}
}
