// Stand-in for Prime31's P31Prefs (the device's key-value preferences): its own store kept in
// UnityEngine.PlayerPrefs under keys "p31.KEY", written to disk by synchronize().
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {
	public static class P31Prefs {
		const string Prefix = "p31.";
		const string Index = "p31/keys";

		static List<string> Keys() { return PlayerPrefs.GetString(Index, "").Split('\n').Where(k => k.Length > 0).ToList(); }

		static string Key(string key) {
			var keys = Keys();
			if (!keys.Contains(key)) {
				keys.Add(key);
				PlayerPrefs.SetString(Index, string.Join("\n", keys));
			}
			return Prefix + key;
		}

		public static bool hasKey(string key) { return PlayerPrefs.HasKey(Prefix + key); }
		public static int getInt(string key) { return PlayerPrefs.GetInt(Prefix + key, 0); }
		public static float getFloat(string key) { return PlayerPrefs.GetFloat(Prefix + key, 0f); }
		public static bool getBool(string key) { return PlayerPrefs.GetInt(Prefix + key, 0) != 0; }
		public static string getString(string key) { return PlayerPrefs.GetString(Prefix + key, string.Empty); }
		public static void setInt(string key, int value) { PlayerPrefs.SetInt(Key(key), value); }
		public static void setFloat(string key, float value) { PlayerPrefs.SetFloat(Key(key), value); }
		public static void setBool(string key, bool value) { PlayerPrefs.SetInt(Key(key), value ? 1 : 0); }
		public static void setString(string key, string value) { PlayerPrefs.SetString(Key(key), value); }
		public static void removeObjectForKey(string key) { PlayerPrefs.DeleteKey(Prefix + key); }

		/// <summary>Removes every P31Prefs key (and no other PlayerPrefs key).</summary>
		public static void removeAll() {
			foreach (var key in Keys()) PlayerPrefs.DeleteKey(Prefix + key);
			PlayerPrefs.DeleteKey(Index);
		}

		/// <summary>Writes the preferences to disk.</summary>
		public static void synchronize() { PlayerPrefs.Save(); }
	}
}
