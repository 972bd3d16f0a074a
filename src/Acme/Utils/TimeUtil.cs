/*
 * Reads the clock in several units: local-time seconds and milliseconds counted in ticks from year
 * one, UTC seconds since 1970 rounded to the nearest second, and a time fetched over HTTP by a
 * coroutine that reports back through a callback, where -1 means failure.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Acme.Utils {
	[Obsolete]
	public class TimeUtil {

		public static long getSeconds () {
			return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		}

		private static DateTime JanFirst1970 = new DateTime(1970,1,1);

		public static int getUTCSeconds () {
			// Adding .5 before the int cast rounds to the nearest second, e.g. 99.6 elapsed
			// seconds becomes 100.
			return (int)((DateTime.Now.ToUniversalTime() - JanFirst1970).TotalSeconds + .5);
		}

		public static long getMilliseconds () {
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>
		/// dummy only hosts the coroutine; if starting it throws, the callback gets -1 at once.
		/// </summary>
		public static void getTimeByInternet(MonoBehaviour dummy, Action<int> onGetTime) {
			try {
				dummy.StartCoroutine(GetTime(onGetTime));
			} catch (Exception e) {
				onGetTime(-1);
			}
		}

		[Obsolete]
		static IEnumerator GetTime(Action<int> onGetTime) {
			Debug.LogError("NOT CONSISNTENT USING OF UTILS");
			WWW http = new WWW("http://www.timeapi.org/utc/now?format=%25s");
			
			yield return http;
			if (http.isDone) {
				if (!string.IsNullOrEmpty(http.text) && string.IsNullOrEmpty(http.error)) {
					int res = 0;
					// On unparsable text TryParse leaves res at 0, so the callback receives 0
					// rather than -1.
					int.TryParse(http.text, out res);
					onGetTime(res);				
				} else {
					onGetTime(-1);
				}
				
			}	
		}
	}
}
