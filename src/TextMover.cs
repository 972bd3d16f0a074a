/*
 * Moves its object by the first touch's drag: while that touch is moving, its delta position times
 * speed and deltaTime is added to the position each frame, and otherwise the object stays still.
 */
using UnityEngine;

public class TextMover : MonoBehaviour
{
	[SerializeField]
	private float speed = 30;

	private void Update()
	{
		float h,v;

		GetMobile(out h, out v);

		transform.position += new Vector3(h, v)  * speed * Time.deltaTime;
	}

	private void GetMobile(out float h,out float v)
	{
		if(Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);

			if (t.phase == TouchPhase.Moved)
			{
				Vector2 m = Input.GetTouch(0).deltaPosition;
				h = m.x;
				v = m.y;

				return;
			}
		}

		h = v = 0;
	}

	private void GetDesktop(out float h, out float v)
	{
		h = Input.GetAxis("Horizontal");
		v = Input.GetAxis("Vertical");
	}
}
