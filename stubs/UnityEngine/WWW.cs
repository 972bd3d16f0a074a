// Stand-in for UnityEngine.WWW: http(s) through HttpClient (which honours the proxy setting) in the
// background; file:// URLs and plain paths are read from disk at once.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	/// <summary>
	/// Runs http(s) requests as background tasks, settling the result into data or an error once a
	/// property sees the task finished.
	/// </summary>
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> task;
		byte[] data;
		string failure;

		public string url { get; private set; }

		public WWW(string url) {
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
				if (Application.internetReachability == NetworkReachability.NotReachable) { failure = "Cannot resolve destination host"; return; }
				task = Fetch(url);
				lock (unobserved) unobserved.Add(this);
				return;
			}
			var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			try { data = File.ReadAllBytes(path); }
			catch (Exception e) { failure = "Couldn't open file " + path + ": " + e.Message; }
		}

		static async Task<byte[]> Fetch(string url) {
			using (var response = await client.GetAsync(url).ConfigureAwait(false)) {
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
		}

		void Settle() {
			if (task == null || !task.IsCompleted || data != null || failure != null) return;
			if (task.Status == TaskStatus.RanToCompletion) data = task.Result;
			else failure = task.Exception?.GetBaseException().Message ?? "cancelled";
		}

		/// <summary>Whether a download is in flight or done without the game having seen it yet.</summary>
		internal static bool Pending { get { lock (unobserved) return unobserved.Count > 0; } }
		static readonly System.Collections.Generic.HashSet<WWW> unobserved = new System.Collections.Generic.HashSet<WWW>();

		public bool isDone {
			get {
				Settle();
				var done = task == null || task.IsCompleted;
				if (done) lock (unobserved) unobserved.Remove(this);
				return done;
			}
		}
		/// <summary>
		/// Only 0 or 1, unlike Unity, which reports fractional download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { Settle(); return failure; } }
		public byte[] bytes { get { Settle(); return data ?? new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url.Replace('\\', '/')) }; t.LoadImage(bytes); return t; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AudioClip GetAudioClip(bool threeD, bool stream) {
			// Holds no audio and has a fixed 60-second length, ignoring both flags, unlike Unity,
			// which decodes the download.
			return new AudioClip { name = Path.GetFileNameWithoutExtension(url.Replace('\\', '/')), length = 60f };
		}
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public void Dispose() { lock (unobserved) unobserved.Remove(this); }
	}
}
