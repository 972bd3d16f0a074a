/*
 * Gives code outside dependency injection access to injected objects. Zenject calls Construct,
 * which stores the factory, icon controller, prefabs and container and publishes this component as
 * the static Instance. Instantiate and MyImages create prefabs through the container, so their own
 * injections run; they need Construct to have run first.
 */
using Acme.Gui;
using Acme.Utils;
using Torrotro.Gui;
using Torrotro.Gui.Views;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui {
	public class WorkAround : MonoBehaviour {

		public WindowPrefabs WindowPrefabs;

		DiContainer _container;

		/// <summary>
		/// Stays null until injection has run.
		/// </summary>
		public static WorkAround Instance;
		public DailyRewardWindowController.Factory DailyRewardWindowController { get; private set; }
		public DailyRewardIconController DailyRewardIconController { get; private set; }

		[Inject]
		public void Construct( DailyRewardWindowController.Factory DailyRewardWindowController, DailyRewardIconController DailyRewardIconController , WindowPrefabs windowPrefabs, DiContainer container ) {
			this.DailyRewardWindowController = DailyRewardWindowController;
			this.DailyRewardIconController = DailyRewardIconController;
			this.WindowPrefabs = windowPrefabs;
			Instance = this;
			_container = container;
		}

		public GameObject Instantiate( GameObject prefab ) {
			return _container.InstantiatePrefab(prefab);
		}

		public MyImagesView MyImages( ) {
			return _container.InstantiatePrefab(WindowPrefabs.MyImagesIcon).GetComponent<MyImagesView>();
		}
	}
}
