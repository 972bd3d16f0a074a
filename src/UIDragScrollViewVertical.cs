using UnityEngine;

public class UIDragScrollViewVertical : UIDragScrollViewDoubledBase
{
	// override OnDrag
	protected override void OnDrag (Vector2 delta)
	{
		// Mirror of the horizontal helper. An exact diagonal delta such as (3, 3) drags neither
		// view.
		if (currentDragMovement == UIScrollView.Movement.Horizontal) return;
		// If the object should support the scroll view
		if (scrollView && NGUITools.GetActive(this) && Mathf.Abs(delta.x) < Mathf.Abs(delta.y))
		{
			// Notify the scroll view and make sure to keep track of it
			scrollView.Drag();

			// If we have no scroll direction defined, define it now
			if (currentDragMovement == UIScrollView.Movement.Unrestricted)
				currentDragMovement = UIScrollView.Movement.Vertical;
		}
	}
}
