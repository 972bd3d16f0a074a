/*
 * Countdown on real time since startup, unaffected by time scale: Reset starts a period, Remains
 * gives seconds left clamped at zero, and Finished tests for that zero.
 */
using System;
using UnityEngine;

namespace Acme.Utils {
	[Serializable]
	public class Waitter {
		private float time;

		public float period;

		public Waitter(float period = 5) {
			this.period = period;
			time = 0;
		}

		public bool Finished() {
			return Remains() == 0;
		}

		public void Finish() {
			// Remains becomes max(-now, 0), which is 0, so Finished is true at once.
			time = -period;
		}

		private float GetTime() {
			return Time.realtimeSinceStartup;
		}

		public float Remains() {
			return Mathf.Max(period - (GetTime() - time), 0);
		}

		public void Reset() {
			time = GetTime ();
		}
	}
}
