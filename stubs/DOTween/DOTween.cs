// Replacement for DOTween: tweens, sequences, DOVirtual, the Transform shortcuts and the eases the game
// uses, advanced once a frame by a hidden runner (a MonoBehaviour on a DontDestroyOnLoad object named
// "[DOTween]", made on first use). A tween's first update is the frame after it is made (or that frame,
// if made before the runner's Update); its last update sets the exact end value, then OnComplete runs,
// then (AutoKill, the default) it is removed. A tween whose target was destroyed is killed silently; one
// whose callback throws is logged and killed.
// Host-facing: DOTween.TotalPlayingTweens() counts tweens still to finish whose end the game acts on
// (DOVirtual values and delayed calls, tweens with OnComplete), for an idle check.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum Ease { Linear, InSine, OutSine, OutQuad, InBack, OutBack, OutElastic }

	public abstract class Tween {
		internal const float Epsilon = 1e-5f;
		internal object target;
		internal float delay, delayElapsed, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve curve;
		internal bool autoKill = true, ignoreTimeScale, started, completed, killed;
		internal Sequence parent;
		internal TweenCallback onComplete;

		internal abstract float Duration { get; }
		internal float Span { get { return delay + Duration; } }
		internal float Consumed { get { return delayElapsed + elapsed; } }
		internal abstract void Startup();
		internal abstract void Apply(float time);
		internal abstract void End();

		/// <summary>Kills the tween; with complete, it first jumps to its end (end values, OnComplete).</summary>
		public void Kill(bool complete = false) {
			if (killed) return;
			if (complete) Finish();
			MarkKilled();
		}
		internal virtual void MarkKilled() { killed = true; }

		/// <summary>Advances by dt, the delay first; toEnd finishes it.</summary>
		internal void Update(float dt, bool toEnd) {
			if (killed || completed) return;
			if (target is UnityEngine.Object o && o == null) { MarkKilled(); return; }
			if (delayElapsed < delay) {
				delayElapsed += dt;
				if (delayElapsed < delay - Epsilon && !toEnd) return;
				dt = Math.Max(0f, delayElapsed - delay);
				delayElapsed = delay;
			}
			if (!started) { started = true; Startup(); }
			elapsed += dt;
			if (toEnd || elapsed >= Duration - Epsilon) Finish();
			else Apply(elapsed);
		}

		/// <summary>Sets the end values exactly, then runs OnComplete; a top-level AutoKill tween is then killed.</summary>
		internal void Finish() {
			if (completed || killed) return;
			if (!started) { started = true; Startup(); }
			delayElapsed = delay;
			elapsed = Duration;
			completed = true;
			End();
			if (onComplete != null) onComplete();
			if (autoKill && parent == null) MarkKilled();
		}

		/// <summary>The eased fraction of t in [0, 1].</summary>
		internal float Eased(float t) {
			if (t <= 0f) t = 0f;
			if (t >= 1f) return curve != null ? curve.Evaluate(1f) : 1f;
			if (curve != null) return curve.Evaluate(t);
			const float back = 1.70158f;
			switch (ease) {
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.OutQuad: return t * (2f - t);
				case Ease.InBack: return t * t * ((back + 1f) * t - back);
				case Ease.OutBack: { var u = t - 1f; return u * u * ((back + 1f) * u + back) + 1f; }
				case Ease.OutElastic: {
					const double period = 0.3;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
				}
				default: return t;
			}
		}
	}

	/// <summary>A tween of one value: startup reads the start, apply sets an eased fraction, end sets the exact end.</summary>
	public sealed class Tweener : Tween {
		internal float duration;
		internal Action startup, end;
		internal Action<float> apply;
		internal override float Duration { get { return duration; } }
		internal override void Startup() { startup?.Invoke(); }
		internal override void Apply(float time) { apply?.Invoke(Eased(duration <= 0f ? 1f : time / duration)); }
		internal override void End() { end?.Invoke(); }
	}

	/// <summary>Tweens placed on a timeline: Append after what is there, Insert at a time; a nested tween's delay counts in its place.</summary>
	public sealed class Sequence : Tween {
		readonly List<Tween> children = new List<Tween>();
		readonly List<float> positions = new List<float>();

		internal override float Duration {
			get {
				float d = 0f;
				for (int i = 0; i < children.Count; i++) d = Math.Max(d, positions[i] + children[i].Span);
				return d;
			}
		}
		internal IEnumerable<Tween> Children { get { return children; } }

		public Sequence Append(Tween t) { return Insert(Duration, t); }
		public Sequence Insert(float atPosition, Tween t) {
			if (t == null || t.parent != null) return this;
			DOTween.Adopt(t);
			t.parent = this;
			children.Add(t);
			positions.Add(atPosition);
			return this;
		}

		internal override void Startup() { }
		internal override void Apply(float time) {
			for (int i = 0; i < children.Count; i++) {
				var c = children[i];
				if (c.killed || c.completed || time < positions[i]) continue;
				var local = time - positions[i];
				c.Update(Math.Max(0f, local - c.Consumed), local >= c.Span - Epsilon);
			}
		}
		internal override void End() { foreach (var c in children.ToArray()) c.Finish(); }
		internal override void MarkKilled() {
			base.MarkKilled();
			foreach (var c in children) c.MarkKilled();
		}
	}

	public static class DOTween {
		static readonly List<Tween> tweens = new List<Tween>();
		static TweenRunner runner;

		public static Sequence Sequence() { return Register(new DG.Tweening.Sequence()); }

		/// <summary>Kills every tween (nested ones too) whose target is this object; with complete, they jump to their end first.</summary>
		public static int Kill(object target, bool complete = false) {
			var count = 0;
			foreach (var t in All().ToArray())
				if (!t.killed && t.target != null && ReferenceEquals(t.target, target)) { t.Kill(complete); count++; }
			return count;
		}

		/// <summary>Host: how many tweens (and delayed calls) have yet to finish.</summary>
		public static int TotalPlayingTweens() { return tweens.Count(t => !t.killed && !t.completed && (t.target == null || t.onComplete != null) && !(t is Sequence && t.onComplete == null)); }

		static IEnumerable<Tween> All() {
			var stack = new Stack<Tween>(tweens.AsEnumerable().Reverse());
			while (stack.Count > 0) {
				var t = stack.Pop();
				yield return t;
				if (t is Sequence s) foreach (var c in s.Children.Reverse()) stack.Push(c);
			}
		}

		internal static T Register<T>(T t) where T : Tween {
			tweens.Add(t);
			if (runner == null || !runner.gameObject.activeInHierarchy) {
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			return t;
		}
		internal static void Adopt(Tween t) { tweens.Remove(t); }

		/// <summary>One frame: every live top-level tween advances by the frame's time.</summary>
		internal static void Step() {
			foreach (var t in tweens.ToArray()) {
				if (t.killed || t.parent != null) continue;
				try { t.Update(t.ignoreTimeScale ? EngineLoop.FrameTime : Time.deltaTime, false); }
				catch (Exception e) { Debug.LogException(e); t.MarkKilled(); }
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	internal sealed class TweenRunner : MonoBehaviour {
		void Update() { DOTween.Step(); }
	}

	public static class DOVirtual {
		/// <summary>Calls back with a value eased from from to to over duration seconds.</summary>
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) {
			var t = new Tweener { duration = duration };
			t.apply = f => onVirtualUpdate(from + (to - from) * f);
			t.end = () => onVirtualUpdate(to);
			return DOTween.Register(t);
		}
		/// <summary>Calls back once after delay seconds (real frame time unless ignoreTimeScale is false).</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) {
			return DOTween.Register(new Tweener { duration = delay, ease = Ease.Linear, ignoreTimeScale = ignoreTimeScale, onComplete = callback });
		}
	}

	/// <summary>Transform shortcuts: the transform is the tween's target (for DOKill and DOTween.Kill).</summary>
	public static class ShortcutExtensions {
		static Tweener Make(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, Func<Vector3, Vector3> toEnd = null) {
			var start = Vector3.zero;
			var delta = Vector3.zero;
			var t = new Tweener { target = target, duration = duration };
			t.startup = () => { start = get(); delta = toEnd != null ? toEnd(start) : end - start; };
			t.apply = f => set(start + delta * f);
			t.end = () => set(end);
			return DOTween.Register(t);
		}
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
			return Make(target, duration, () => target.position, v => target.position = v, endValue);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			return Make(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}
		/// <summary>Turns the euler angles each the short way round.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) {
			return Make(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue,
				s => new Vector3(Turn(endValue.x - s.x), Turn(endValue.y - s.y), Turn(endValue.z - s.z)));
		}
		static float Turn(float d) { d %= 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }

		/// <summary>Kills the tweens whose target is this component; with complete, they jump to their end first.</summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
		public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
