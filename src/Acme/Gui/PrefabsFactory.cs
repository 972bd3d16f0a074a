/*
 * Resolves window controllers from the injection container by their concrete type.
 */
using Zenject;

namespace Acme.Gui
{
	public class PrefabsFactory
	{
		private readonly DiContainer container;
		
		[Inject]
		public PrefabsFactory(DiContainer container)
		{
			this.container = container;
		}
		
		public IWindowController Get<T>() where T : IWindowController
		{
			return container.Resolve<T>();
		}
	}
}
