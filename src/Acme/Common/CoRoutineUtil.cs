using System.Collections;
using UnityEngine;

namespace Acme.Common
{
	public static class CoRoutineUtil
	{
		/// <summary>
		/// Waits by yielding each frame, so it also runs where WaitForSeconds is not understood.
		/// </summary>
		public static IEnumerator WaitSeconds(float seconds)
		{
			var until = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < until)
				yield return null;
		}
	}
}
