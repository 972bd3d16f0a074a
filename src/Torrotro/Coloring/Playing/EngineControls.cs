/*
 * Controls an orthographic camera over the picture: dragging pans it, pinching zooms it, and a tap
 * on the collider becomes a pixel coordinate for ColoringEngine.Use. TouchAreaN feeds clicks and
 * drags in, and Update either consumes a pending click or applies pinch zoom. LateUpdate then
 * re-applies the capped zoom through Set and re-clamps the camera position through OnDrag with a
 * zero offset. Zoom means orthographic size divided by half the image width.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;
using Coloring;

namespace Torrotro.Coloring.Playing
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(TouchAreaN))]
    public class EngineControls : MonoBehaviour
    {
        [SerializeField] private Camera _camera;
        [SerializeField] private float _duration = 0.5f;
        [SerializeField] private Ease _ease = Ease.OutSine;
        [SerializeField] private int _min = 32;
        [SerializeField] private int _max = 1024;
        [SerializeField] private float _zoomSpeed = 4;
        [SerializeField] private float _imageWidth = 1024;

        [HideInInspector]
        public bool Zooming;

        private Transform _drag;
        /// <summary>
        /// Half extents of the square collider; at zoom 0 they are also the full pan limits.
        /// </summary>
        private Vector3 _size = new Vector3(1024,1024, 10);
        private Vector3 _halfSize = new Vector3(512,512, 10);
        private TouchAreaN _area;
        private BoxCollider _collider;

        [Inject]
        private ColoringEngine _engine;

        private float _realZoomValue;
        private bool _clicked;
        private Vector2 _position;

        private void Start()
        {
            _collider = GetComponent<BoxCollider>();
            _area = GetComponent<TouchAreaN>();
            _drag = _camera.transform;
            // The collider is a square of the picture's size, and Update relies on that when it
            // shifts hit points by half its size.
            _collider.size = new Vector3(_size.x, _size.y, 10);
            _area.OnClick = OnClick;
            _area.OnDrag = OnDrag;
            Set(1);
        }

        /// <summary>
        /// Tweens the camera back to the center, keeping its depth, and tweens the zoom from its
        /// current value back to 1, both with the same duration and ease.
        /// </summary>
        public void Do()
        {
            Vector3 pos = _drag.position;
            pos.Set(0.0f, 0.0f, pos.z);
            _drag.DOMove(pos, _duration).SetEase(_ease);
            DOVirtual.Float(Get(), 1, _duration, Set).SetEase(_ease);
        }

        private void OnClick(Vector2 value)
        {
            _clicked = true;
            _position = value;
        }

        /// <summary>
        /// Pan limits shrink as zoom grows. At zoom 0.5, x may reach ±435.2 (512 − 512·0.25·0.6)
        /// and y ±256 (512 − 256); at zoom 1 the y range is 0. The offset is scaled by zoom, so a
        /// zoomed-out view moves further per pixel.
        /// </summary>
        private void OnDrag(Vector2 offset)
        {
            _clicked = false;
            Vector3 pos = _drag.position;
            Vector3 max = _halfSize;
            max.x -= _halfSize.x * _realZoomValue * _realZoomValue * 0.6f;
            max.y -= _halfSize.y * _realZoomValue;
            pos.x = Mathf.Clamp(pos.x - offset.x * _realZoomValue, -max.x, max.x);
            pos.y = Mathf.Clamp(pos.y - offset.y * _realZoomValue, -max.y, max.y);
            _drag.position = pos;
        }

        private void Update()
        {
            // A pending tap is used only with exactly one finger down, or on devices without
            // touch, and that frame skips pinch zoom.
            if (_clicked && (Input.touchCount == 1 || Input.touchSupported == false))
            {
                // Shifts the hit point from collider-centered units to pixel units and floors it:
                // x = −501.7 becomes floor(−501.7 + 512) = 10.
                _position.x = Mathf.Floor(_position.x + _collider.size.x * 0.5f);
                _position.y = Mathf.Floor(_position.y + _collider.size.y * 0.5f);
                _engine.Use(_position);
                _clicked = false;
                return;
            }

            UpdateZoom();
        }

        private void LateUpdate()
        {
            // Because _realZoomValue is at most 1, re-applying it caps the size at half the image
            // width even if pinching reached _max. The zero-offset OnDrag then pulls the camera
            // back inside the limits for the new zoom.
            Set(_realZoomValue);
            OnDrag(Vector2.zero);
        }

        public float Get()
        {
            // The zoom that Set maps to the current orthographic size, used as the start value
            // when Do tweens back to 1.
            return _camera.orthographicSize / (_imageWidth * 0.5f);
        }

        public void Set(float zoom)
        {
            // Only an orthographic camera is resized, but Zooming is set either way.
            if (_camera.orthographic)
            {
                var value = zoom * _imageWidth * 0.5f;
                _camera.orthographicSize = Mathf.Clamp(value, _min, _max);
            }
            Zooming = true;
        }

        private void UpdateZoom()
        {
            Zooming = false;
            if (Input.touchCount == 2)
            {
                Touch first = Input.GetTouch(0);
                Touch second = Input.GetTouch(1);

                var previousFirst = first.position - first.deltaPosition;
                var previousSecond = second.position - second.deltaPosition;
                var previousDifference = previousFirst - previousSecond;
                var previousMagnitude = previousDifference.magnitude;

                var magnitude = (first.position - second.position).magnitude;
                // Positive when the fingers move together: if their distance drops from 220 to
                // 200, the size grows by 20 × _zoomSpeed = 80, zooming out.
                var difference = previousMagnitude - magnitude;

                _camera.orthographicSize =
                    Mathf.Clamp(_camera.orthographicSize + difference * _zoomSpeed, _min, _max);
                Zooming = true;
            }

            // The zoom used for pan limits and pan speed is the current size over half the image
            // width, capped at 1.
            _realZoomValue = Mathf.Min(_camera.orthographicSize / (_imageWidth * 0.5f), 1);
        }
    }
}
