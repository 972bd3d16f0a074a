using System;
using System.Collections;
using UnityEngine;

namespace Acme.Common
{
	public class TimeUtil
	{
		/// <summary>
		/// Unspecified kind, used here as the Unix epoch for UTC arithmetic.
		/// </summary>
		public static readonly DateTime JanFirst1970 = new DateTime(1970, 01, 01);

		/// <summary>
		/// Returns the current time in seconds.
		/// </summary>
		public static long GetSeconds()
		{
			// Seconds of local time since year 1, not Unix seconds; truncates toward zero.
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond / 1000;
		}
		
		/// <summary>
		/// Returns the current time in UTC seconds.
		/// </summary>
		public static long GetUtcSeconds()
		{
			// Unix seconds rounded to the nearest second by adding 0.5 before the cast.
			return (long)((DateTime.Now.ToUniversalTime() - JanFirst1970).TotalSeconds + .5);
		}
		
		/// <summary>
		/// Returns the current time in milliseconds.
		/// </summary>
		public static long GetMilliseconds()
		{
			// Milliseconds of local time since year 1, not Unix milliseconds.
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}

		/// <summary>
		/// Gets the current time by internet.
		/// </summary>
		/// <param name="dummy">The dummy.</param>
		/// <param name="onGetTime">The on get time.</param>
		[Obsolete("Use a InternetTimestamp and instead")]
		public static void GetTimeByInternet(MonoBehaviour dummy, Action<int> onGetTime)
		{
			try
			{
				dummy.StartCoroutine(GetTime(onGetTime));
			}
			catch (Exception)
			{
				onGetTime(-1);
			}
		}

		/// <summary>
		/// Sends the HTTP request and get the time.
		/// </summary>
		/// <param name="onGetTime">The on get time.</param>
		private static IEnumerator GetTime(Action<int> onGetTime)
		{
			WWW http = new WWW("http://www.timeapi.org/utc/now?format=%25s");

			yield return http;
			
			// If the request has not finished, the callback is never called.
			if (!http.isDone)
				yield break;
			
			if (!string.IsNullOrEmpty(http.text) && string.IsNullOrEmpty(http.error))
			{
				int time = 0;
				// Unparsable text reports 0, not -1, because TryParse leaves time at 0.
				int.TryParse(http.text, out time);

				onGetTime(time);
			}
			else
			{
				onGetTime(-1);
			}
		}
	}
}
