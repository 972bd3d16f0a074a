/*
 * Animates a MeshAsset on the attached MeshFilter by recoloring and sinking whole regions. Each
 * frame, Update queues up to count regions in round-robin order. Each queued region blends from
 * its current color toward a random palette color while its vertices' z falls from distance to
 * zero. The shared vertex and color lists are then written back to the mesh. Restart resets
 * colors, depth and palette. Setting restart (also done by the on-screen button) reruns Start, and
 * setting compact packs the mesh into a PackedMesh.
 */
using Torrotro.Coloring;
using Torrotro.Coloring.Assets;
using UnityEngine;

namespace Torrotro.Coloring.Assets {
	[RequireComponent(typeof(MeshFilter))]
	public class MeshExperiment : MonoBehaviour {
		/// <summary>
		/// One running region animation: time goes from 0 past 1 at speed units per second, and
		/// index names the region in regions.
		/// </summary>
		private class Colorizing {
			public float   time;
			public float   speed;
			public Color   from;
			public Color   to;
			public float   distance;

			public int     index;
		}

		private float colorTime;
		[SerializeField]
		private int background;

		private MeshFilter meshFilter;
		private Mesh mesh;
		private System.Collections.Generic.List<Color32> colors;
		private System.Collections.Generic.List<Color32> pallete;
		private System.Collections.Generic.List<Vector3> vertices;
		private System.Collections.Generic.List<Colorizing> colorizings;
		private System.Collections.Generic.List<Colorizing> colorizingsToRemove;
		/// <summary>
		/// Region indices that have an active Colorizing, checked before queueing so a region is
		/// not queued twice at once.
		/// </summary>
		private System.Collections.Generic.List<int> occupied;
		[SerializeField]
		private int index;
		[SerializeField]
		private MeshAsset asset;
		private Region[] regions;

		[SerializeField]
		private int count = 50;
		[SerializeField]
		private bool restart;
		[SerializeField]
		private bool compact;
		[SerializeField]
		private bool randomColor;
		[SerializeField]
		private bool randomIndex;
		[SerializeField]
		private float multiplier = 1f;
		[SerializeField]
		private float distance = 100f;
		[SerializeField]
		private float speed = 1f;
		[SerializeField]
		private Color colorDefault = Color.white;

		private System.Collections.Generic.List<short> coordinates = new System.Collections.Generic.List<short>();
		private int currentRegion;

		private void Start() {
			meshFilter = GetComponent<MeshFilter>();
			mesh = asset.Mesh;
			meshFilter.mesh = asset.Mesh;
			regions = asset.Regions;

			colors = new System.Collections.Generic.List<Color32>();
			pallete = new System.Collections.Generic.List<Color32>();
			vertices = new System.Collections.Generic.List<Vector3>(mesh.vertices);
			colorizings = new System.Collections.Generic.List<Colorizing>();
			colorizingsToRemove = new System.Collections.Generic.List<Colorizing>();
			occupied = new System.Collections.Generic.List<int>();

			currentRegion = 0;
			Restart();
		}

		private void Update() {

			if (restart) { Start();return; }
			if (compact) { Compact(); return; }

			colorTime += Time.deltaTime * multiplier;

			for (int k = 0; k < count; k++) {
				// currentRegion keeps growing across frames and the modulo cycles it over all
				// regions. For example, with 120 regions and count 50, the third frame visits 100
				// to 119 and then 0 to 29.
				var idx = currentRegion % regions.Length;
				currentRegion++;
				var val = (float)idx / (float)(regions.Length);

				if (occupied.IndexOf(idx) == -1) {
					var c = pallete[Random.Range(0, pallete.Count)];

					colorizings.Add(new Colorizing() { time = 0, speed = speed, from = regions[idx].color, to = c, index = idx, distance = distance });
					occupied.Add(idx);
				}
			}

			var deltaTime = Time.deltaTime;
			for (int i = 0, len = colorizings.Count; i < len; i++) {
				var colorizing = colorizings[i];
				// The background region is dropped without being drawn but stays in occupied, so
				// it is not queued again until Restart clears occupied.
				if(colorizing.index == background) {
					colorizingsToRemove.Add(colorizing);
					continue;
				}
				
				colorizing.time += deltaTime * colorizing.speed;

				// Sin over one period makes the blend factor reach 1 at time 0.25 and return to 0
				// at 0.5. Color.Lerp clamps the negative half to 0, so the region ends on its from
				// color.
				var c = (Color32)Color.Lerp(colorizing.from, colorizing.to, Mathf.Sin(colorizing.time * Mathf.PI * 2));
				// Depth moves linearly from distance at time 0 down to 0 at time 1, and Mathf.Lerp
				// holds it at 0 after that.
				var zindex = Mathf.Lerp(colorizing.distance, 0f, colorizing.time);

				var region = regions[colorizing.index];
				region.color = c;
				for (int j = 0, jLen = region.data.Length; j < jLen; j++) {
					colors[region.data[j]] = c;
					var vertex = vertices[region.data[j]];
					vertex.z = zindex;
					vertices[region.data[j]] = vertex;
				}

				// Finished entries are removed after the loop, because len is cached and removing
				// during iteration would skip entries.
				if (colorizing.time >= 1f) {
					colorizingsToRemove.Add(colorizing);
					occupied.Remove(colorizing.index);
				}
			}

			while (colorizingsToRemove.Count > 0) {
				colorizings.Remove(colorizingsToRemove[0]);
				colorizingsToRemove.RemoveAt(0);
			}

			mesh.SetVertices(vertices);
			mesh.SetColors(colors);
			mesh.UploadMeshData(false);
		}

		private void OnGUI() {
			if(GUILayout.Button("Restart")) {
				this.restart = true;
			}
		}

		/// <summary>
		/// Packs the current mesh and regions into a new PackedMesh, which logs its timing and
		/// size, and then restarts the animation.
		/// </summary>
		private void Compact() {

			restart = compact = false;

			var packed = ScriptableObject.CreateInstance(typeof(PackedMesh)) as PackedMesh;
			packed.Pack(mesh, regions);
			Restart();
		}

		/// <summary>
		/// Uses the same 1/64 fixed-point encoding as PackedMesh.PackFloat at scale 1, but without
		/// clamping, and collects distinct results in coordinates.
		/// </summary>
		private void AddFloat(float f) {
			var s = (short)((f + 512d) * 64d - 32768d);
			if (coordinates.IndexOf(s) == -1) coordinates.Add(s);
		}

		/// <summary>
		/// Needs the lists that Start creates. It resets every vertex to colorDefault with z 0 and
		/// then builds a new palette.
		/// </summary>
		private void Restart() {
			colors.Clear();
			pallete.Clear();
			vertices = new System.Collections.Generic.List<Vector3>(mesh.vertices);
			colorizings.Clear();
			colorizingsToRemove.Clear();
			occupied.Clear();

			for (int i = 0, len = mesh.vertexCount; i < len; i++) {
				colors.Add(colorDefault);
				var v = vertices[i];
				v.z = 0;
				vertices[i] = v;
			}

			// Keeps background a valid region index; for example, 130 with 120 regions becomes 10.
			background %= regions.Length;

			if(randomColor) {
				// Random palette of 2 to 4 fully saturated hues. Each step nudges the hue by up to
				// 0.1 and, half the time, jumps it half-way around the color wheel.
				var palleteCornerDegree = Random.Range(0f, 1f);
				var hueSteps = 2 + Random.Range(0, 3);

				for (int i = 0; i < hueSteps; i++) {
					palleteCornerDegree += Random.Range(0f, 0.1f);

					if (Random.Range(0f, 1f) > 0.5f) {
						palleteCornerDegree += 0.5f;
					}
					pallete.Add(Color.HSVToRGB(palleteCornerDegree % 1f, 1f, 1f));
				}
			} else {
				pallete.Add(Color.white);
			}
			
			mesh.MarkDynamic();
			mesh.SetVertices(vertices);
			mesh.SetColors(colors);
			mesh.UploadMeshData(false);
			meshFilter.mesh = mesh;

			// Clearing both flags here stops a restart requested from the Inspector or the button
			// from repeating every frame.
			restart = compact = false;
		}
	}
}
