// Stand-in for the NGUI user-interface library: events and controls. EventDelegate, UIEventListener,
// UICamera (the host's entry points Click, Press and Drag, which deliver what NGUI's touch handling would),
// UIButton, UIToggle, UIProgressBar and UISlider.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A callback in one of NGUI's event lists (onClick, onChange, onFinished).</summary>
public class EventDelegate {
	public delegate void Callback();

	readonly Callback mCallback;
	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool isValid { get { return mCallback != null; } }

	public bool Execute() {
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj) {
		if (obj is EventDelegate other) return ReferenceEquals(this, other) || (mCallback != null && Equals(mCallback, other.mCallback));
		if (obj is Callback call) return Equals(mCallback, call);
		return false;
	}
	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }
	public override string ToString() { return mCallback != null ? mCallback.Method.DeclaringType.Name + "." + mCallback.Method.Name : "[no callback]"; }

	/// <summary>Runs every delegate of the list (as it was when called); one-shot ones are then removed.</summary>
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (var del in list.ToArray()) {
			if (del == null) continue;
			del.Execute();
			if (del.oneShot) list.Remove(del);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot) {
		if (list == null) return null;
		foreach (var existing in list) if (existing != null && existing.Equals(callback)) return existing;
		var del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}
	public static void Add(List<EventDelegate> list, EventDelegate del) {
		if (list != null && del != null && !list.Contains(del)) list.Add(del);
	}
	/// <summary>Makes the callback the list's only delegate.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback) {
		if (list == null) return null;
		list.Clear();
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
	public static void Set(List<EventDelegate> list, EventDelegate del) {
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}
	public static bool Remove(List<EventDelegate> list, Callback callback) {
		if (list == null) return false;
		return list.RemoveAll(d => d != null && d.Equals(callback)) > 0;
	}
	public static bool Remove(List<EventDelegate> list, EventDelegate del) { return list != null && list.Remove(del); }
}

/// <summary>Per-object event delegates, added by Get; UICamera calls them.</summary>
public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VoidDelegate onDragStart;
	public VectorDelegate onDrag;
	public VoidDelegate onDragEnd;

	/// <summary>The object's listener, added the first time.</summary>
	public static UIEventListener Get(GameObject go) {
		var listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

/// <summary>
/// NGUI's event source. On this host nothing is ray-cast: the host calls Click, Press and Drag with the
/// object touched, and they deliver what NGUI would, in this order: the static delegate (onClick, ...), the
/// object's UIEventListener, for a click its UIButton's onClick (if the button isEnabled), and finally the
/// message (OnClick, OnPress(bool), OnDragStart, OnDrag(Vector2), OnDragEnd) to the object's components.
/// An exception in a delegate is logged, as Unity logs one thrown by a message.
/// </summary>
public class UICamera : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static VoidDelegate onClick;
	public static BoolDelegate onPress;
	public static VoidDelegate onDragStart;
	public static VectorDelegate onDrag;
	public static VoidDelegate onDragEnd;

	/// <summary>The delta of the drag being delivered; UIScrollView.Drag reads it.</summary>
	internal static Vector2 dragDelta;
	static GameObject dragged;

	/// <summary>A click (touch and release without a drag) on the object; nothing happens to an inactive one.</summary>
	public static void Click(GameObject go) {
		if (go == null || !go.activeInHierarchy) return;
		if (onClick != null) Safely(() => onClick(go));
		var listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onClick != null) Safely(() => listener.onClick(go));
		var button = go.GetComponent<UIButton>();
		if (button != null && button.isEnabled) Safely(() => EventDelegate.Execute(button.onClick));
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A touch going down on the object (true) or coming up (false); coming up ends a drag of it.</summary>
	public static void Press(GameObject go, bool pressed) {
		if (go == null || (pressed && !go.activeInHierarchy)) return;
		if (!pressed && dragged == go) EndDrag();
		if (onPress != null) Safely(() => onPress(go, pressed));
		var listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onPress != null) Safely(() => listener.onPress(go, pressed));
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A drag of the object by delta screen pixels; the first one of a gesture also starts the drag.</summary>
	public static void Drag(GameObject go, Vector2 delta) {
		if (go == null || !go.activeInHierarchy) return;
		if (dragged != go) {
			if (dragged != null) EndDrag();
			dragged = go;
			if (onDragStart != null) Safely(() => onDragStart(go));
			var starting = go.GetComponent<UIEventListener>();
			if (starting != null && starting.onDragStart != null) Safely(() => starting.onDragStart(go));
			go.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
		}
		dragDelta = delta;
		if (onDrag != null) Safely(() => onDrag(go, delta));
		var listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onDrag != null) Safely(() => listener.onDrag(go, delta));
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	static void EndDrag() {
		var go = dragged;
		dragged = null;
		if (go == null) return;
		if (onDragEnd != null) Safely(() => onDragEnd(go));
		var listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onDragEnd != null) Safely(() => listener.onDragEnd(go));
		go.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
	}

	static void Safely(System.Action action) {
		try { action(); }
		catch (System.Exception e) { Debug.LogException(e); }
	}
}

/// <summary>A button: UICamera.Click runs its onClick list while it isEnabled.</summary>
public class UIButton : MonoBehaviour {
	/// <summary>The object whose widget colour is the button's (this one when null).</summary>
	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	Color mDefaultColor = Color.white;
	bool mColorCached;

	/// <summary>Enabled and clickable: its collider (if it has one) is enabled too. Setting it switches the collider, else the component.</summary>
	public bool isEnabled {
		get {
			if (!enabled) return false;
			var collider = GetComponent<Collider>();
			return collider == null || collider.enabled;
		}
		set {
			var collider = GetComponent<Collider>();
			if (collider != null) collider.enabled = value;
			else enabled = value;
		}
	}

	public Color defaultColor {
		get { if (!mColorCached) CacheDefaultColor(); return mDefaultColor; }
		set { mDefaultColor = value; mColorCached = true; }
	}

	/// <summary>Remembers the target widget's current colour as the button's normal colour.</summary>
	public void CacheDefaultColor() {
		var widget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (widget == null) return;
		mDefaultColor = widget.color;
		mColorCached = true;
	}
}

/// <summary>A checkbox; toggles sharing a non-zero group are exclusive. Changing value runs onChange.</summary>
public class UIToggle : MonoBehaviour {
	static readonly List<UIToggle> active = new List<UIToggle>();

	public int group;
	[SerializeField] bool mIsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value {
		get { return mIsActive; }
		set {
			if (mIsActive == value) return;
			if (value && group != 0)
				foreach (var other in active.ToArray())
					if (other != this && other.group == group) other.value = false;
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnEnable() { if (!active.Contains(this)) active.Add(this); }
	void OnDisable() { active.Remove(this); }
}

/// <summary>A bar filled to value (0..1); changing value runs onChange with UIProgressBar.current set.</summary>
public class UIProgressBar : MonoBehaviour {
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	/// <summary>The bar whose onChange is running.</summary>
	public static UIProgressBar current;

	public Transform thumb;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
	/// <summary>More than 1: value snaps to that many evenly spaced steps.</summary>
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	protected bool mIsDirty;

	public FillDirection fillDirection { get { return mFill; } set { mFill = value; mIsDirty = true; } }
	public bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }
	public bool isInverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }

	public float value {
		get { return Snap(mValue); }
		set {
			var v = Snap(Mathf.Clamp01(value));
			if (v == mValue) return;
			mValue = v;
			mIsDirty = true;
			ForceUpdate();
			var previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}

	float Snap(float v) {
		if (numberOfSteps <= 1) return v;
		return Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
	}

	protected void Start() { ForceUpdate(); }
	protected void Update() { if (mIsDirty) ForceUpdate(); }

	/// <summary>Shows value: a filled foreground's fillAmount, else its drawRegion; the thumb along the bar.</summary>
	public virtual void ForceUpdate() {
		mIsDirty = false;
		var v = value;
		if (mFG != null) {
			var sprite = mFG as UIBasicSprite;
			if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) {
				sprite.fillAmount = v;
				sprite.invert = isInverted;
			}
			else if (isHorizontal) mFG.drawRegion = isInverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
			else mFG.drawRegion = isInverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
		}
		if (thumb != null && (mFG != null || mBG != null)) {
			var c = (mFG != null ? mFG : mBG).worldCorners;
			var start = isHorizontal ? Vector3.Lerp(c[0], c[1], 0.5f) : Vector3.Lerp(c[0], c[3], 0.5f);
			var end = isHorizontal ? Vector3.Lerp(c[2], c[3], 0.5f) : Vector3.Lerp(c[1], c[2], 0.5f);
			SetThumbPosition(Vector3.Lerp(start, end, isInverted ? 1f - v : v));
		}
	}

	/// <summary>Puts the thumb at a world position.</summary>
	protected void SetThumbPosition(Vector3 worldPos) {
		if (thumb != null) thumb.position = worldPos;
	}
}

/// <summary>A progress bar the player drags: a drag along it moves value by the drag over the bar's length.</summary>
public class UISlider : UIProgressBar {
	void OnDrag(Vector2 delta) {
		var bar = mBG != null ? mBG : mFG;
		if (bar == null) return;
		float length = isHorizontal ? bar.width : bar.height;
		if (length <= 0f) return;
		float change = (isHorizontal ? delta.x : delta.y) / length;
		value = mValue + (isInverted ? -change : change);
	}
}
