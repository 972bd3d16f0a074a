/*
 * Each LateUpdate, in edit mode too, copies the four floats into the relative anchors of this
 * object's UI2DSprite with zero offset, so animating the floats moves its edges.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedAnchorNGUI : MonoBehaviour {

	public float AnchorLeft;
	public float AnchorRight;
	public float AnchorTop;
	public float AnchorBottom;

	UI2DSprite _object;

	/// <summary>
	/// Applies the anchors at once so the sprite is placed before the first LateUpdate.
	/// </summary>
	void Awake() {
		_object = GetComponent<UI2DSprite>();
		LateUpdate();
	}


	void LateUpdate() {
		if( _object != null ) {
			_object.leftAnchor.Set( AnchorLeft, 0 );
			_object.rightAnchor.Set( AnchorRight, 0 );
			_object.topAnchor.Set( AnchorTop, 0 );
			_object.bottomAnchor.Set( AnchorBottom, 0 );
			_object.Update();
		}
	}

}
