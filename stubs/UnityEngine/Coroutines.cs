// Stand-in for Unity's coroutines and yield instructions, stepped by EngineLoop once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction {
		internal Func<bool> check;
		public bool isDone { get { return check == null || check(); } }
		/// <summary>
		/// Reports a fixed 0.9 until done, unlike Unity, where progress rises as the operation
		/// proceeds.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}

	public sealed class Coroutine : YieldInstruction {
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly MonoBehaviour owner;
		internal readonly IEnumerator Routine;
		internal bool done;
		object waitingOn;
		float waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			Routine = routine;
			stack.Push(routine);
		}

		internal bool WaitsForEndOfFrame { get { return waitingOn is WaitForEndOfFrame; } }

		/// <summary>Whether it runs again within a few frames: not done and not waiting on a timer.</summary>
		internal bool Busy {
			get {
				if (done) return false;
				switch (waitingOn) {
					case WaitForSeconds _: return false;
					case Coroutine c: return c.done || c.Busy;
					default: return true;
				}
			}
		}

		bool Waiting() {
			switch (waitingOn) {
				case null: return false;
				case WaitForSeconds _: return Time.time < waitUntil;
				case Coroutine c: return !c.done;
				case AsyncOperation op: return !op.isDone;
				case WWW www: return !www.isDone;
				default: return false;
			}
		}

		/// <summary>Runs the coroutine until its next yield that has to wait.</summary>
		internal void Step(bool endOfFrame = false) {
			if (done) return;
			if (endOfFrame != WaitsForEndOfFrame) return;
			if (Waiting()) return;
			waitingOn = null;
			while (stack.Count > 0) {
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (!more) { stack.Pop(); continue; }
				var current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingOn = current;
				if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
				if (!Waiting() && !(current is WaitForEndOfFrame) && current is Coroutine) continue;
				return;
			}
			Finish();
		}

		void Finish() { done = true; owner.coroutines.Remove(this); }
	}
}
