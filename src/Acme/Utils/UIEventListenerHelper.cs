/*
 * Extension methods that wire UI clicks and slider changes to plain delegates, so callers need not
 * handle the UI's own event arguments.
 */
using System;
using UnityEngine;

namespace Acme.Utils {
	public static class UIEventListenerHelper {

		public static void ListenClick(this GameObject gameObject, Action callback) {
			// Assigning onClick replaces any earlier click handler, so only the latest ListenClick
			// on an object stays active until UnlistenClick clears it.
			UIEventListener.Get(gameObject).onClick = x => callback();
		}

		public static void ListenClick<T>(this GameObject gameObject, Action<T> callback, T value) {
			// value is captured when listening, so every click passes that same value.
			UIEventListener.Get(gameObject).onClick = x => callback(value);
		}

		public static void UnlistenClick(this GameObject gameObject) {
			UIEventListener.Get(gameObject).onClick = null;
		}

		public static void ListenChange(this UISlider slider, Action<float> callback) {
			// Change handlers pile up on each call; UnlistenChange removes all of them at once.
			slider.onChange.Add(new EventDelegate(() => callback(slider.value)));
		}

		public static void UnlistenChange(this UISlider slider) {
			slider.onChange.Clear();
		}

	}
}
