/*
 * Records a widget's four anchor points through the "Record Anchors" context menu and re-applies
 * them when the object starts. Only each point's relative and absolute values are kept. On load,
 * every anchor is pointed at this object's parent, so the same offsets work after the object is
 * reparented.
 */
using UnityEngine;

namespace Acme.NguiHelpers
{
    public class SetupAnchors : MonoBehaviour
    {
        /// <summary>
        /// Hidden from the inspector; they are written only by Save and then persist with the
        /// serialized component.
        /// </summary>
        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint top;
    
        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint bottom;
    
        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint left;
    
        [SerializeField, HideInInspector]
        private UIRect.AnchorPoint right;
    
        private void Start()
        {
            Load();
        }

        [ContextMenu("Record Anchors")]
        public void Save()
        {
            var rect = GetComponent<UIRect>();
            // Duplicate copies values into new AnchorPoint objects so that later edits to the live
            // anchors do not change the recording.
            top = Duplicate(rect.topAnchor);
            bottom = Duplicate(rect.bottomAnchor);
            left = Duplicate(rect.leftAnchor);
            right = Duplicate(rect.rightAnchor);
            Debug.Log("Anchors have been recorded.");
        }

        public void Load()
        {
            var rect = GetComponent<UIRect>();
            Set(rect.topAnchor, top);
            Set(rect.bottomAnchor, bottom);
            Set(rect.leftAnchor, left);
            Set(rect.rightAnchor, right);
            // Anchors are reset and then updated after all four are set, so the widget re-lays out
            // once against its new targets.
            rect.ResetAnchors();
            rect.UpdateAnchors();
        }
    
        private UIRect.AnchorPoint Duplicate(UIRect.AnchorPoint original)
        {
            var anchorPoint = new UIRect.AnchorPoint();
            anchorPoint.relative = original.relative;
            anchorPoint.absolute = original.absolute;
            return anchorPoint;
        }

        private void Set(UIRect.AnchorPoint target, UIRect.AnchorPoint original)
        {
            // The target is always the parent transform, whatever the anchor pointed at when it
            // was recorded.
            target.target = transform.parent;
            target.absolute = original.absolute;
            target.relative = original.relative;
        }
    }
}
