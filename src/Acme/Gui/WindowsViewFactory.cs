/*
 * Creates a window view by instantiating the prefab through the container, so its components
 * receive injection. It places the result under the UI root with a reset transform and the root's
 * layer, then returns component T.
 */
using UnityEngine;
using Zenject;

namespace Acme.Gui
{
	public class WindowsViewFactory<T> : IFactory<T>, IFactory where T : UnityEngine.Object 
	{
		private readonly UIRoot root;
		private readonly DiContainer container;
		private readonly T prefab;

		[Inject]
		public WindowsViewFactory(UIRoot root, DiContainer container, T prefab)
		{
			this.root = root;
			this.container = container;
			this.prefab = prefab;
		}

		public T Create()
		{
			GameObject go = container.InstantiatePrefab(prefab);
			// Removes the "(Clone)" suffix that Unity adds to instantiated object names.
			go.name = go.name.Replace("(Clone)", string.Empty);

			Transform transform = go.transform;
			// The local values are reset after reparenting, so the view sits at the root's origin
			// with unit scale.
			transform.parent = root.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			go.layer = root.gameObject.layer;

			return go.GetComponent<T>();
		}
	}
}
