// Stand-in for the NGUI user-interface library: tweens. UITweener runs in Update on the engine's frames
// (Time.deltaTime); the frame that ends a tween delivers its end value exactly and then runs onFinished.
// TweenAlpha, TweenColor and TweenPosition.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a value from `from` to `to` over duration seconds after delay, shaped by method and style.</summary>
public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	const float Epsilon = 1e-4f;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>When set, shapes the 0..1 factor after method.</summary>
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;

	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }

	protected void Update() {
		var time = Time.time;
		if (!mStarted) {
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;
		mFactor += amountPerDelta * Time.deltaTime;

		if (style == Style.Loop) {
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong) {
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		bool done = style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f - Epsilon : mFactor <= Epsilon));
		if (!done) {
			Sample(mFactor, false);
			return;
		}
		mFactor = mDirection > 0f ? 1f : 0f;
		Sample(mFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	/// <summary>Applies the value at factor (0..1) through method and animationCurve; a finished tween gets its end exactly.</summary>
	protected void Sample(float factor, bool isFinished) {
		float val = Mathf.Clamp01(factor);
		const float pi = Mathf.PI;
		switch (method) {
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * pi * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * pi * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(2f * pi * val) / (2f * pi); break;
			case Method.BounceIn: val = 1f - Bounce(1f - val); break;
			case Method.BounceOut: val = Bounce(val); break;
		}
		if (isFinished && (factor == 0f || factor == 1f)) val = factor;
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	static float Bounce(float t) {
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	/// <summary>Sets the tweened value for factor (0: from, 1: to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);


	/// <summary>Makes the callback the only thing run when the tween finishes.</summary>
	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	/// <summary>The object's tween of type T (added if missing), restarted forward once over duration with no onFinished.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		var comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	protected static float Lerp(float a, float b, float f) { return f >= 1f ? b : f <= 0f ? a : a + (b - a) * f; }
}

/// <summary>Tweens the alpha of the UIWidget or UIPanel on its object (or below it).</summary>
public class TweenAlpha : UITweener {
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;
	float mAlpha = 1f;

	UIRect Target() {
		var rect = GetComponent<UIRect>();
		return rect != null ? rect : GetComponentInChildren<UIRect>();
	}

	public float value {
		get { var rect = Target(); return rect != null ? rect.alpha : mAlpha; }
		set { var rect = Target(); if (rect != null) rect.alpha = value; else mAlpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		var comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

/// <summary>Tweens the colour of the UIWidget on its object.</summary>
public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;
	Color mColor = Color.white;

	public Color value {
		get { var w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
		set { var w = GetComponent<UIWidget>(); if (w != null) w.color = value; else mColor = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		value = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}

	public static TweenColor Begin(GameObject go, float duration, Color color) {
		var comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return comp;
	}
}

/// <summary>Tweens the object's local position (its world position with worldSpace).</summary>
public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value {
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		value = new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace) {
		var comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}
