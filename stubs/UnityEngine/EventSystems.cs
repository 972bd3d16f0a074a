// Stand-in for Unity's UI event system (UnityEngine.EventSystems), RectTransform and the Android
// Java bridge: the members the game's files name, with nothing behind them on this host.
using System;

namespace UnityEngine {
	public class RectTransform : Transform {
		public Rect rect;
	}

	public static class RectTransformUtility {
		/// <summary>The screen point in the rectangle's local space (no rotation here).</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
			localPoint = rect != null ? (Vector2)rect.InverseTransformPoint(world) : (Vector2)world;
			return true;
		}
	}

	/// <summary>There is no Java runtime here: the call is logged and not made.</summary>
	public class AndroidJavaClass : IDisposable {
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJavaClass " + className + "." + methodName + " is not available on this host"); }
		public void Dispose() { }
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
		public int pixelDragThreshold = 10;
	}
	public class PointerEventData {
		public Vector2 position;
	}
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine {
	/// <summary>Immediate-mode GUI: nothing is drawn on this host, so no button is ever pressed.</summary>
	public static class GUILayout {
		public static bool Button(string text) { return false; }
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}
