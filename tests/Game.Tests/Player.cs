using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The data folder of the tests that run the game's code in this process: new for each run.</summary>
public static class InProcess {
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public static void Use() {
		Environment.SetEnvironmentVariable("GAME_DATA", Data);
	}
}

/// <summary>Plays the game as a player does: starts it with the README's command and types commands.</summary>
public sealed class Player : IDisposable {
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	/// <summary>One run of the game with these typed lines; returns what it printed.</summary>
	public string Play(params string[] commands) {
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "start.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.Environment["GAME_DATA"] = Data;
		foreach (var variable in Environment) info.Environment[variable.Key] = variable.Value;
		using (var process = Process.Start(info)) {
			var errors = process.StandardError.ReadToEndAsync();
			var output = process.StandardOutput.ReadToEndAsync();
			foreach (var line in commands) process.StandardInput.WriteLine(line);
			process.StandardInput.Close();
			Assert.True(process.WaitForExit(120000), "the game did not end");
			Log = errors.Result;
			return output.Result;
		}
	}

	/// <summary>The lines the last `show` printed.</summary>
	public static string[] LastShow(string output) {
		var block = output.Substring(output.LastIndexOf("> show\n", StringComparison.Ordinal) + 7);
		var end = block.IndexOf("\n> ", StringComparison.Ordinal);
		return (end < 0 ? block : block.Substring(0, end)).Split('\n').Where(l => l.Length > 0 && !l.StartsWith("[")).ToArray();
	}

	/// <summary>The lines of the first node whose line starts with name, and of its children.</summary>
	public static string[] Node(string[] tree, string name) {
		var start = Array.FindIndex(tree, l => l.TrimStart().StartsWith(name, StringComparison.Ordinal));
		if (start < 0) return new string[0];
		var depth = tree[start].Length - tree[start].TrimStart().Length;
		var lines = tree.Skip(start + 1).TakeWhile(l => l.Length - l.TrimStart().Length > depth);
		return new[] { tree[start] }.Concat(lines).ToArray();
	}

	/// <summary>More environment for the next runs (e.g. a proxy).</summary>
	public readonly System.Collections.Generic.Dictionary<string, string> Environment = new System.Collections.Generic.Dictionary<string, string>();

	/// <summary>Changes an int or a string in the saved PlayerPrefs between runs.</summary>
	public void SetPref(string key, object value) {
		var file = Path.Combine(Data, "PlayerPrefs.json");
		var prefs = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file));
		prefs[key] = value is int i ? new System.Text.Json.Nodes.JsonArray("int", i) : new System.Text.Json.Nodes.JsonArray("string", value.ToString());
		File.WriteAllText(file, prefs.ToJsonString());
	}

	/// <summary>The game's PlayerPrefs as saved in its data folder.</summary>
	public System.Collections.Generic.Dictionary<string, string> Prefs() {
		var prefs = new System.Collections.Generic.Dictionary<string, string>();
		foreach (var p in System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json"))).RootElement.EnumerateObject())
			prefs[p.Name] = p.Value[1].ToString();
		return prefs;
	}

	/// <summary>What the game logged (Debug) in the last run.</summary>
	public string Log { get; private set; }

	public void Dispose() {
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
	}
}
