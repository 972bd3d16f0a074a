// Replacement for the Zenject dependency-injection library: ModestTree's Assert, as the game calls it;
// a failed assert throws a ZenjectException.
using Zenject;

namespace ModestTree {
	public static class Assert {
		public static void That(bool condition) { That(condition, "Assert hit!"); }
		public static void That(bool condition, string message) { if (!condition) throw new ZenjectException("Assert hit! " + message); }
		public static void That(bool condition, string format, params object[] args) {
			if (!condition) throw new ZenjectException("Assert hit! " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
		}
		public static void IsNotNull(object value) { IsNotNull(value, "Unexpected null value"); }
		/// <summary>A destroyed UnityEngine.Object counts as null.</summary>
		public static void IsNotNull(object value, string message) {
			var isNull = value is UnityEngine.Object o ? o == null : value == null;
			if (isNull) throw new ZenjectException("Assert hit! " + message);
		}
	}
}
