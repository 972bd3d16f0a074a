// Stand-in for Unity's renderer and physics: an orthographic Camera whose Render() draws the scene's
// MeshFilter triangles with their vertex colours into its targetTexture (and nothing else), and
// Physics.Raycast against BoxColliders.
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor = new Color(0, 0, 0, 0);
		public RenderTexture targetTexture;

		public static Camera main {
			get {
				var cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				// With no enabled camera tagged MainCamera this falls back to any enabled camera,
				// unlike Unity, which gives null.
				return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
			}
		}
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// <summary>
		/// Always maps as an orthographic view with no rotation, unlike Unity, which uses the
		/// camera's projection and rotation; ScreenPointToRay likewise always points along world
		/// +Z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			var c = transform.position;
			var halfH = orthographicSize; var halfW = orthographicSize * aspect;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * halfW, c.y + (p.y / pixelHeight * 2 - 1) * halfH, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			var c = transform.position;
			var halfH = orthographicSize; var halfW = orthographicSize * aspect;
			return new Vector3(((w.x - c.x) / halfW + 1) / 2 * pixelWidth, ((w.y - c.y) / halfH + 1) / 2 * pixelHeight, w.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward); }

		/// <summary>Draws every active MeshFilter's triangles, vertex colours interpolated, into targetTexture.</summary>
		public void Render() {
			var target = targetTexture;
			if (target == null) return;
			Color32 clear = backgroundColor;
			for (int i = 0; i < target.pixels.Length; i++) target.pixels[i] = clear;
			foreach (var filter in FindObjectsOfType<MeshFilter>()) {
				var mesh = filter.sharedMesh;
				if (mesh == null) continue;
				var renderer = filter.GetComponent<Renderer>();
				// A MeshFilter without a Renderer is still drawn, unlike Unity; materials,
				// lighting and depth are ignored, so later triangles paint over earlier ones.
				if (renderer != null && !renderer.enabled) continue;
				var verts = mesh.vertices.Select(v => WorldToScreenPoint(filter.transform.TransformPoint(v))).ToArray();
				var colors = mesh.colors32;
				var tris = mesh.triangles;
				for (int t = 0; t + 2 < tris.Length; t += 3) {
					int a = tris[t], b = tris[t + 1], c = tris[t + 2];
					Color32 white = Color.white;
					Fill(target, verts[a], verts[b], verts[c],
						a < colors.Length ? colors[a] : white, b < colors.Length ? colors[b] : white, c < colors.Length ? colors[c] : white);
				}
			}
		}

		static void Fill(RenderTexture target, Vector3 a, Vector3 b, Vector3 c, Color32 ca, Color32 cb, Color32 cc) {
			float area = (b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y);
			if (Math.Abs(area) < 1e-9f) return;
			int minX = Math.Max(0, (int)Math.Floor(Math.Min(a.x, Math.Min(b.x, c.x)))), maxX = Math.Min(target.width - 1, (int)Math.Ceiling(Math.Max(a.x, Math.Max(b.x, c.x))));
			int minY = Math.Max(0, (int)Math.Floor(Math.Min(a.y, Math.Min(b.y, c.y)))), maxY = Math.Min(target.height - 1, (int)Math.Ceiling(Math.Max(a.y, Math.Max(b.y, c.y))));
			bool flat = ca.Equals(cb) && cb.Equals(cc);
			for (int y = minY; y <= maxY; y++)
				for (int x = minX; x <= maxX; x++) {
					float px = x + 0.5f, py = y + 0.5f;
					float w0 = ((b.x - px) * (c.y - py) - (c.x - px) * (b.y - py)) / area;
					float w1 = ((c.x - px) * (a.y - py) - (a.x - px) * (c.y - py)) / area;
					float w2 = 1 - w0 - w1;
					if (w0 < 0 || w1 < 0 || w2 < 0) continue;
					target.pixels[y * target.width + x] = flat ? ca : (Color32)((Color)ca * w0 + (Color)cb * w1 + (Color)cc * w2);
				}
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component {
		public bool enabled = true;
		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box is axis-aligned and ignores the transform's rotation, unlike Unity; only
		/// BoxColliders can be hit, as the base Collider never intersects.
		/// </summary>
		internal override bool Intersect(Ray ray, out float distance) {
			var c = transform.TransformPoint(center);
			var half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Math.Abs(half[i]), hi = c[i] + Math.Abs(half[i]);
				if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) { distance = 0; return false; } continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = Math.Max(near, 0);
			return near <= far && far >= 0;
		}
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			var best = float.PositiveInfinity;
			foreach (var collider in Object.FindObjectsOfType<Collider>()) {
				if (!collider.enabled || !collider.Intersect(ray, out var d) || d > maxDistance || d >= best) continue;
				best = d;
				hit = new RaycastHit { collider = collider, distance = d, point = ray.GetPoint(d) };
			}
			return hit.collider != null;
		}
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	/// <summary>Asset bundles are not loaded here: a bundle holds no assets.</summary>
	public class AssetBundle : Object {
		public string[] GetAllAssetNames() { return new string[0]; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
	}
	public class ResourceRequest : AsyncOperation { public Object asset; }
	public class AssetBundleRequest : AsyncOperation { public Object asset; }
}
