/*
 * Base for view components. Attach adds this object to a parent and can be overridden, and each
 * subclass must define Detach.
 */
using Acme.Gui;
using Acme.Utils;
using UnityEngine;

namespace Torrotro.Gui {
	public abstract class ViewComponent : MonoBehaviour, IViewComponent {
		public virtual void Attach(GameObject parent) {
			parent.Add(gameObject);
		}

		public abstract void Detach();
	}
}
