/*
 * Turns mouse or single-touch input into press, drag, release and click callbacks for one region.
 * A hit is found by a raycast against a collider, or, when there is no collider, by UI
 * pointer-down and pointer-up events. With sendDelta, press gets the recorded touch point and drag
 * gets screen-pixel deltas; without it, both get positions local to this RectTransform. Moving
 * past dragDistance turns the gesture into a drag and cancels the click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ui
{
    [Obsolete]
    [ExecuteInEditMode]
    public class TouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action<Vector2> onPress;
        public Action<Vector2> onDrag;
        public Action<Vector2> onRelease;
        public Action<Vector2> onClick;

        [SerializeField] private float dragDistance = 12f;

        public bool sendDelta = true;

        private bool drag;
        /// <summary>
        /// Records that the gesture hit the region at some point; a drag or a second finger clears
        /// it, and only a gesture that still has it set ends in a click.
        /// </summary>
        private bool hits;
        private bool mouseDown;
        /// <summary>
        /// Largest distance measured from the reference point during this press, compared against
        /// dragDistance.
        /// </summary>
        private float distance;
        private Vector3 touch;
        private Vector3 previous;

        [SerializeField] private Collider region;

        private EventSystem eventSystem;
        private RectTransform rectTransform;

        private bool doubleTouch;

        void Start()
        {
            // Start replaces the serialized region with this object's own Collider, so a different
            // collider has to be set through SetCollider afterwards.
            region = GetComponent<Collider>();
            rectTransform = GetComponent<RectTransform>();
            eventSystem = EventSystem.current;
        }

        public void SetCollider(Collider collider)
        {
            region = collider;
        }

        /// <summary>
        /// With a region, succeeds only when the camera ray's first hit is the region object,
        /// storing that world point in touch. Without a region, the result is whether a UI pointer
        /// is down.
        /// </summary>
        private bool Hit()
        {
            if (region != null)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject == region.gameObject)
                    {
                        Debug.Log("IT IS THAT!" + hit.transform.name);
                        touch = hit.point;
                        return true;
                    }
                    Debug.Log("NOT THAT!" + hit.transform.name);
                    return false;
                }
                Debug.Log("NOT HIT!");
            }
            else
                return mouseDown;
            return false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            mouseDown = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            mouseDown = true;
            // touch starts as the screen position of the press; a successful raycast later
            // overwrites it with a world point.
            touch = eventData.position;
        }

        void Update()
        {
            bool hit = false;
            Vector2 position = new Vector2();

            // Hit testing runs only while the button is pressed, held or released; in any other
            // frame the pointer-down flag is cleared.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                hit = Hit();
                if (!sendDelta)
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(
                        rectTransform, Input.mousePosition, Camera.main, out position
                    );
            }
            else
                mouseDown = false;

            // After a frame with two or more touches, every frame is skipped until no fingers
            // remain, so lifting one finger of a pinch starts neither a drag nor a click.
            if (doubleTouch && Input.touchCount != 0)
                return;
            doubleTouch = Input.touchCount > 1;
            hits = (hits || hit) && Input.touchCount < 2;

            // A press resets the drag state only when it hits; the reference point is the screen
            // position with sendDelta and the local position without it.
            if (Input.GetMouseButtonDown(0))
            {
                if (hit)
                {
                    if (sendDelta)
                        previous = Input.mousePosition;
                    else
                        previous = position;
                    drag = false;
                    distance = 0;
                    if (onPress != null)
                    {
                        if (sendDelta)
                            onPress(touch);
                        else
                            onPress(position);
                    }
                }
            }

            if (Input.GetMouseButton(0))
            {
                if (hit)
                {
                    if (sendDelta)
                        distance = Mathf.Max(Vector2.Distance(previous, Input.mousePosition), distance);
                    else
                        distance = Mathf.Max(Vector2.Distance(previous, position), distance);
                    // With the default 12, a finger 13 pixels from the reference starts a drag;
                    // because distance keeps its maximum, moving back does not undo it.
                    if (distance > dragDistance)
                    {
                        drag = Input.touchCount < 2;
                        hits = false;
                    }
                    if (drag && Input.touchCount < 2 && onDrag != null)
                    {
                        if (sendDelta)
                            onDrag(Input.mousePosition - previous);
                        else
                            onDrag(position);

                        // Moving the reference forward makes each onDrag delta cover only the
                        // movement since the previous frame.
                        if (sendDelta)
                            previous = Input.mousePosition;
                        else
                            previous = position;
                    }
                }
            }

            // onRelease fires on every release whether or not the region was hit, while onClick
            // fires only when the gesture hit the region and never became a drag.
            if (Input.GetMouseButtonUp(0))
            {
                if (onRelease != null)
                    onRelease(touch);
                if (hits && !drag && onClick != null)
                    onClick(touch);
                hits = false;
                mouseDown = false;
            }
        }
    }
}
