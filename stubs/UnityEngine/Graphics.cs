// Stand-in for Unity's assets and graphics objects: Texture2D (a pixel array, images through the
// served StbImage packages), Sprite, Material, Mesh, MeshFilter, AudioClip/AudioSource (the device's
// stand-in: they keep their state and print what plays), AnimationCurve.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		Color32[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// Unlike Unity, the format and mip chain are ignored, and every texture keeps one Color32
		/// per pixel.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width; this.height = height;
			pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }
		/// <summary>
		/// Unity uploads the pixels to the GPU here. This stub does nothing, since the pixel array
		/// is the only copy.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; return true; }

		/// <summary>Reads a rectangle of the active RenderTexture into this texture at (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = false) {
			var rt = RenderTexture.active;
			// With no active RenderTexture, Unity reads from the screen. This stub returns and
			// leaves the texture unchanged.
			if (rt == null) return;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) {
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if (sx < rt.width && sy < rt.height) SetPixel(destX + x, destY + y, rt.pixels[sy * rt.width + sx]);
				}
		}

		/// <summary>Decodes PNG or JPG bytes; Unity's rows run bottom to top.</summary>
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable) {
			StbImageSharp.ImageResult image;
			try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = image.Width; height = image.Height;
			pixels = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					var i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			return true;
		}
		byte[] Raw() {
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					var p = pixels[y * width + x];
					var i = ((height - 1 - y) * width + x) * 4;
					data[i] = p.r; data[i + 1] = p.g; data[i + 2] = p.b; data[i + 3] = p.a;
				}
			return data;
		}
		public byte[] EncodeToJPG(int quality = 75) {
			using (var stream = new MemoryStream()) {
				new StbImageWriteSharp.ImageWriter().WriteJpg(Raw(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		internal Color32[] pixels;
		public int depth;
		public RenderTexture(int width, int height, int depth) {
			this.width = width; this.height = height; this.depth = depth;
			pixels = new Color32[width * height];
		}
		public bool Create() { return true; }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// The pivot argument is dropped here, while Unity keeps it on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}
	public class Material : Object { }

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color32[] cols = new Color32[0];
		int[] tris = new int[0];
		public Bounds bounds;
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public Color32[] colors32 { get { return (Color32[])cols.Clone(); } set { cols = (Color32[])value.Clone(); } }
		public Color[] colors { get { return cols.Select(c => (Color)c).ToArray(); } set { cols = value.Select(c => (Color32)c).ToArray(); } }
		public int vertexCount { get { return verts.Length; } }
		public void MarkDynamic() { }
		public void SetVertices(List<Vector3> v) { verts = v.ToArray(); }
		public void SetTriangles(List<int> t, int submesh) { tris = t.ToArray(); }
		public void SetTriangles(int[] t, int submesh) { tris = (int[])t.Clone(); }
		public void SetColors(List<Color32> c) { cols = c.ToArray(); }
		public void SetColors(List<Color> c) { cols = c.Select(x => (Color32)x).ToArray(); }
		public void Clear() { verts = new Vector3[0]; uvs = new Vector2[0]; cols = new Color32[0]; tris = new int[0]; }
		public void RecalculateBounds() {
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			var min = verts[0]; var max = verts[0];
			foreach (var v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds(); bounds.SetMinMax(min, max);
		}
		/// <summary>
		/// Unity uploads the mesh and, when asked, frees its readable copy. Here nothing happens
		/// and the arrays stay readable.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable) { }
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		/// <summary>
		/// Unity gives the filter its own copy of the shared mesh on the first read. Here mesh and
		/// sharedMesh are the same object.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class AudioClip : Object {
		public float length;
		public int samples, channels = 2, frequency = 44100;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>The device's stand-in: keeps its state and prints what plays; a clip ends after its length.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		float startedAt = -1f;
		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < Math.Max(clip.length, EngineLoop.FrameTime)); } }
		public float time { get { return startedAt < 0 ? 0 : Time.time - startedAt; } set { startedAt = Time.time - value; } }
		public void Play() {
			startedAt = Time.time;
			Console.Out.WriteLine("[audio] play " + (clip != null ? clip.name : "nothing") + " on " + name + (mute ? " (muted)" : " volume " + volume.ToString("0.##")));
		}
		public void Stop() { startedAt = -1f; }
		/// <summary>
		/// Pause forgets the position here, just as Stop does, so time reads 0 afterwards. Unity
		/// keeps the position.
		/// </summary>
		public void Pause() { startedAt = -1f; }
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
		public void PlayOneShot(AudioClip shot, float volumeScale) {
			Console.Out.WriteLine("[audio] one shot " + (shot != null ? shot.name : "nothing") + " on " + name + (mute ? " (muted)" : " volume " + (volume * volumeScale).ToString("0.##")));
		}
	}
	public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	[Serializable]
	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
	/// <summary>Piecewise linear between its keys.</summary>
	[Serializable]
	public class AnimationCurve {
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
		/// <summary>
		/// Unity's EaseInOut has flat tangents at both ends. This stub returns a straight line
		/// between the two keys.
		/// </summary>
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return Linear(t0, v0, t1, v1); }
		public float Evaluate(float time) {
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
			return keys[keys.Length - 1].value;
		}
	}
}
