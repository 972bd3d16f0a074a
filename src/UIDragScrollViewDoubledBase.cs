/*
 * Shares one drag direction across all doubled drag scripts, resetting it to unrestricted on
 * release.
 */
using UnityEngine;

public class UIDragScrollViewDoubledBase : UIDragScrollView {
    protected static UIScrollView.Movement currentDragMovement = UIScrollView.Movement.Unrestricted;

    protected override void OnPress(bool pressed) {
        base.OnPress(pressed);
        if (!pressed) currentDragMovement = UIScrollView.Movement.Unrestricted;
    }
}
