/*
 * Adds vertical and horizontal drag handlers to this object. The horizontal handler drives the
 * scroll view set in the inspector, and the vertical one drives the nearest ancestor scroll view
 * that cannot scroll horizontally.
 */
using UnityEngine;

public class DoubleScrollCreater : MonoBehaviour {
	public UIScrollView horizontalScrollView;
	// Use this for initialization
	void Start () {


		UIDragScrollViewVertical verticalScroll = gameObject.AddComponent<UIDragScrollViewVertical> ();
		UIDragScrollViewHorizontal horizontalScroll = gameObject.AddComponent<UIDragScrollViewHorizontal> ();
		if (horizontalScrollView != null) {
			horizontalScroll.scrollView = horizontalScrollView;
		}

		Transform tr = transform;
		// When the view found scrolls horizontally, the search resumes from its parent, and it
		// stops when no view is left.
		while (tr != null) {
			UIScrollView scroll = tr.GetComponentInParent<UIScrollView> ();
			if (scroll != null && scroll.canMoveHorizontally != true) {
				verticalScroll.scrollView = scroll;
				break;
			}
			if (scroll == null) {
				break;
			}
			tr = scroll.transform.parent;
		}
	
	}
}
