/*
 * The first time the app is paused, switches the sibling UIWidget to keep its aspect ratio from
 * height and clears all four anchors; anchorsDeleted stops later pauses from repeating it.
 */
using UnityEngine;

public class AnchorUpdater : MonoBehaviour
{
    private UIWidget widget;

    private bool anchorsDeleted = false;

    private void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    private void OnApplicationPause(bool pauseState)
    {
        if (pauseState && !anchorsDeleted)
        {
            UpdateAnchors();
        }
    }

    private void UpdateAnchors()
    {
        widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;

        widget.leftAnchor = null;
        widget.rightAnchor = null;
        widget.topAnchor = null;
        widget.bottomAnchor = null;

        anchorsDeleted = true;
    }
}
