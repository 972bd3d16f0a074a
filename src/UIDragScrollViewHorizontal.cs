using UnityEngine;

public class UIDragScrollViewHorizontal : UIDragScrollViewDoubledBase {
    /// <summary>
    /// Ignores the gesture once it is locked vertical. Otherwise it locks to horizontal on the
    /// first mostly-sideways delta, for example (5, 2).
    /// </summary>
    protected override void OnDrag(Vector2 delta) {
        if (currentDragMovement == UIScrollView.Movement.Vertical)
            return;

        // If the object should support the scroll view
        if (scrollView && NGUITools.GetActive(this) && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) {
            // Notify the scroll view and make sure to keep track of it
            scrollView.Drag();

            // If we have no scroll direction defined, define it now
            if (currentDragMovement == UIScrollView.Movement.Unrestricted)
                currentDragMovement = UIScrollView.Movement.Horizontal;
        }
    }
}
