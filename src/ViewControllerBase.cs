/*
 * Base for view controllers holding a root, a view object and a navigation controller. Show and
 * Hide run their Before hooks first, then toggle the view object if present; Unload destroys it
 * through NGUITools.
 */
using UiSystem;
using UnityEngine;

public abstract class ViewControllerBase {
	protected UIRoot Root;
	protected GameObject ViewObject;
	public NavigationController NavigationController;

	public virtual void OnBack () {

	}

	public virtual void BeforeShow () {
	
	}

	public virtual void Show () {
		BeforeShow ();
		if (ViewObject != null) {
			ViewObject.SetActive (true);
		}
	}

	public virtual void BeforeHide () {
		
	}

	public virtual void Hide () {
		BeforeHide ();
		if (ViewObject != null) {
			ViewObject.SetActive (false);
		}
	}

	public virtual void AddedToStack () {
	}

	public virtual void Unload () {
		if (ViewObject != null) {
			NGUITools.Destroy (ViewObject);
		}
	}
}
