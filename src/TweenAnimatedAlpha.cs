using UnityEngine;

/// <summary>
/// Tweens the alpha of the AnimatedAlpha on its object.
/// </summary>
public class TweenAnimatedAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;

	public float value
	{
		// AnimatedAlpha is looked up on every get and set, so the object must carry one.
		get { return GetComponent<AnimatedAlpha>().alpha; }
		set { GetComponent<AnimatedAlpha>().alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Lerp(from, to, factor);
	}

	public static TweenAnimatedAlpha Begin(GameObject go, float duration, float alpha)
	{
		var comp = Begin<TweenAnimatedAlpha>(go, duration);
		// The tween starts from the current alpha, so it carries on from wherever a running fade
		// left off.
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}
