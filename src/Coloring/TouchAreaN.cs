/*
 * Passes on only those NGUI drag and click events that land on one physics collider. Clicks go out
 * through OnClick as the world hit point. Drags go out through OnDrag as the screen-space mouse
 * movement since the last accepted tick. Start puts the handlers on UICamera's static delegates
 * and OnDestroy clears them, and every handler goes through Hit first.
 */
using UnityEngine;
using System;

namespace Coloring
{
    public class TouchAreaN : MonoBehaviour
    {
        [SerializeField] private GameObject _area;
        [SerializeField] private Collider _collider;

        public Action<Vector2> OnDrag;
        public Action<Vector2> OnClick;

        private Camera _camera;
        private Vector2 _position;
        private bool _dragging;
        private Vector3 _drag;

        private void Start()
        {
            _camera = Camera.main;
            // Assignment replaces any handlers already on these static delegates, so only the
            // latest instance to start receives the events.
            UICamera.onDragStart = OnDragStart;
            UICamera.onDragEnd = OnDragEnd;
            UICamera.onDrag = OnDragTick;
            UICamera.onClick = OnClicked;
        }

        /// <summary>
        /// Accepts only when NGUI reports the area object under the pointer and a main-camera
        /// raycast first strikes the collider's object; the point is kept as a Vector2, which drops
        /// z.
        /// </summary>
        private bool Hit(GameObject under)
        {
            if (under != _area)
                return false;
            RaycastHit hit;
            Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
            if (!Physics.Raycast(ray, out hit))
                return false;
            if (hit.transform.gameObject != _collider.gameObject)
                return false;
            _position = hit.point;
            return true;
        }

        private void OnDestroy()
        {
            UICamera.onDragStart = null;
            UICamera.onDragEnd = null;
            UICamera.onDrag = null;
            UICamera.onClick = null;
        }

        private void OnDragStart(GameObject under)
        {
            if (!Hit(under))
                return;
            _dragging = true;
            _drag = Input.mousePosition;
        }

        private void OnDragEnd(GameObject under)
        {
            if (_dragging)
            {
                _dragging = false;
            }
        }

        private void OnDragTick(GameObject under, Vector2 delta)
        {
            if (!Input.GetMouseButton(0))
                return;
            if (!_dragging || !Hit(under))
                return;
            // Reports movement in screen pixels, then moves the reference forward, so each call
            // carries only the movement since the previous one; the delta NGUI passes in is not
            // used.
            OnDrag(Input.mousePosition - _drag);
            _drag = Input.mousePosition;
        }

        private void OnClicked(GameObject under)
        {
            if (Hit(under))
                OnClick(_position);
        }

        private void OnDrawGizmos()
        {
            Gizmos.DrawSphere((Vector3)_position + new Vector3(0, 0, 4), 20);
        }
    }
}
