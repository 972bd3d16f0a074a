// Stand-in for Unity's runtime services: Time, Debug, attributes, Application, PlayerPrefs (a JSON
// file in persistentDataPath), Resources, SceneManager, Input and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Returns game time, where Unity's realtimeSinceStartup counts real time independent of
		/// timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		static float levelLoadTime;
		/// <summary>
		/// Only deltaTime is scaled; time advances by the raw step, while in Unity Time.time is
		/// scaled by timeScale too, so the two drift apart here whenever timeScale is not 1.
		/// </summary>
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += dt; frameCount++; }
		internal static void LevelLoaded() { levelLoadTime = time; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug {
		/// <summary>Where the game's log goes: standard error, so the host's own output stays readable.</summary>
		public static TextWriter Out = Console.Error;
		static void Write(LogType type, object message, string stack = "") {
			var text = message == null ? "Null" : message.ToString();
			Out.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stack : ""));
			Application.Log(text, stack, type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e == null ? null : e.GetType().Name + ": " + e.Message, e?.StackTrace ?? ""); }
		public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
		public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Log(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

		/// <summary>Set by the host; the game reads it before going online.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		/// <summary>
		/// Always reports Android, and isPlaying below is always true, whatever the host runs on,
		/// where Unity reports the actual platform and gives false for isPlaying in edit mode.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static string bundleIdentifier { get { return identifier; } }
		public static string identifier = "com.example.coloring";
		public static string version = "1.0";

		/// <summary>The folder named by GAME_DATA, else ./data; made when first asked for.</summary>
		public static string persistentDataPath {
			get {
				var path = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA") is string s && s.Length > 0 ? s : "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>True once the game asked to quit; the host ends the run.</summary>
		public static bool QuitRequested { get; private set; }
		public static void Quit() {
			QuitRequested = true;
			Console.Out.WriteLine("[app] quit");
			PlayerPrefs.Save();
		}
		/// <summary>The device's stand-in: prints the URL it would open.</summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("[app] open url " + url); }
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 320;
	}

	/// <summary>Kept in memory and written as JSON to persistentDataPath/PlayerPrefs.json on Save.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string file;

		static Dictionary<string, object> Values {
			get {
				var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (values != null && file == path) return values;
				file = path;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject()) {
						var kind = p.Value[0].GetString();
						var v = p.Value[1];
						values[p.Name] = kind == "int" ? v.GetInt32() : kind == "float" ? v.GetSingle() : (object)v.GetString();
					}
				return values;
			}
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void Save() {
			var data = Values.ToDictionary(p => p.Key, p => new object[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", p.Value });
			File.WriteAllText(file, JsonSerializer.Serialize(data));
		}
	}

	public class TextAsset : Object {
		readonly byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources {
		static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The host registers a prefab or asset under its Resources path; it is built on first Load.</summary>
		public static void Register(string path, Func<Object> build) { registered[path] = build; loaded.Remove(path); }

		public static Object Load(string path) {
			if (loaded.TryGetValue(path, out var o) && o) return o;
			if (registered.TryGetValue(path, out var build)) {
				Object made = null;
				EngineLoop.BuildAsset(() => { made = build(); return made as GameObject; });
				if (made != null && string.IsNullOrEmpty(made.name)) made.name = Path.GetFileName(path);
				return loaded[path] = made;
			}
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder)) return null;
			var fileName = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			if (fileName == null) return null;
			return loaded[path] = new TextAsset(File.ReadAllBytes(fileName)) { name = Path.GetFileName(path) };
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T[] LoadAll<T>(string path) where T : Object {
			return registered.Keys.Where(k => k.StartsWith(path.TrimEnd('/') + "/")).Select(k => Load(k) as T).Where(x => x != null).ToArray();
		}
		public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
		/// <summary>
		/// Does nothing but return a new operation, where Unity actually frees assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Menu = 319, Mouse0 = 323 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>Keys, mouse and touches: the host sets them for the next frame; they clear after it.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseDown, mouseHeld, mouseUp;
		public static Vector3 mousePosition;
		public static bool touchSupported { get { return true; } }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked, so the right and middle buttons always read false here, unlike
		/// Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		/// <summary>
		/// Always 0 whatever the axis name, unlike Unity, which returns the axis value and throws
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>Host: presses a key for one frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
		/// <summary>Host: sets the mouse (and one touch) for the next frame.</summary>
		public static void SetPointer(Vector2 position, TouchPhase phase) {
			mousePosition = position;
			mouseDown = phase == TouchPhase.Began;
			mouseUp = phase == TouchPhase.Ended;
			mouseHeld = phase != TouchPhase.Ended;
			touches.Clear();
			touches.Add(new Touch { fingerId = 0, position = position, phase = phase, tapCount = 1 });
		}
		internal static void EndFrame() {
			down.Clear();
			if (mouseUp) { mouseHeld = false; touches.Clear(); }
			mouseDown = mouseUp = false;
			for (int i = 0; i < touches.Count; i++) { var t = touches[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touches[i] = t; }
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Scenes are built by the host's registered builders; a load replaces every object not kept by DontDestroyOnLoad.</summary>
	public static class SceneManager {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pending;
		static Scene active;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void Register(string name, Action build) { scenes[name] = build; }
		internal static bool Loading { get { return pending != null; } }

		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		/// <summary>
		/// The mode is ignored and every load replaces the current scene, whereas Unity's Additive
		/// mode keeps the objects already loaded.
		/// </summary>
		public static void LoadScene(string name, LoadSceneMode mode) {
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			pending = name;
		}
		public static AsyncOperation LoadSceneAsync(string name) {
			LoadScene(name);
			var op = new AsyncOperation();
			var loadedName = name;
			op.check = () => active.name == loadedName && pending != loadedName;
			return op;
		}

		/// <summary>Loads a scene now (the host's first load); a game's LoadScene takes effect at the end of the frame.</summary>
		public static void LoadNow(string name) {
			pending = null;
			EngineLoop.Unload();
			active = new Scene { name = name };
			EngineLoop.Load(scenes[name]);
			Time.LevelLoaded();
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
		internal static void EndFrame() {
			if (pending == null) return;
			LoadNow(pending);
		}
	}
}

namespace UnityEngine.Serialization {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
