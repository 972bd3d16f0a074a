/*
 * Holds one static Picture for shared use; the class is marked obsolete.
 */
using System;

namespace DLC
{
	[Obsolete]
	public class GameState
	{
		public static Picture Picture;
	}
}
