using System.Collections.Generic;
using Torrotro.Coloring.Assets;
using UnityEngine;

/// <summary>Placeholder pictures: a grid of square regions over the game's -512..512 picture space.</summary>
public static class Pictures {
	public static Mesh Grid(int side) {
		var vertices = new List<Vector3>();
		var triangles = new List<int>();
		var cell = 1024f / side;
		for (int y = 0; y < side; y++)
			for (int x = 0; x < side; x++) {
				var first = vertices.Count;
				float left = -512 + x * cell, bottom = -512 + y * cell;
				vertices.Add(new Vector3(left, bottom));
				vertices.Add(new Vector3(left + cell, bottom));
				vertices.Add(new Vector3(left + cell, bottom + cell));
				vertices.Add(new Vector3(left, bottom + cell));
				triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
			}
		var mesh = new Mesh();
		mesh.SetVertices(vertices);
		mesh.SetTriangles(triangles, 0);
		return mesh;
	}

	public static MeshAsset Packed(int side) {
		var mesh = Grid(side);
		var packed = ScriptableObject.CreateInstance<PackedMesh>();
		packed.Pack(mesh, MeshAsset.PackRegions(mesh));
		return packed.Unpack();
	}

	/// <summary>A grid picture in the scene with the camera that renders its mask, as the colouring
	/// scene holds them, and the canvas controller over it; disposing removes them.</summary>
	public sealed class OnScreen : System.IDisposable {
		readonly GameObject picture = new GameObject("picture", typeof(MeshFilter));
		readonly GameObject eye = new GameObject("mask camera");
		public readonly Torrotro.Coloring.Playing.CanvasController Controller;

		public OnScreen(int side) {
			eye.transform.position = new Vector3(0, 0, -10);
			var camera = eye.AddComponent<Camera>();
			camera.orthographicSize = 512;
			camera.backgroundColor = Color.white;
			var canvas = new Torrotro.Coloring.Playing.Canvas(picture.GetComponent<MeshFilter>(), Packed(side));
			Controller = new Torrotro.Coloring.Playing.CanvasController(canvas, new Torrotro.Coloring.Playing.CanvasRenderer(camera, new RenderTexture(1024, 1024, 24)));
		}

		public void Dispose() {
			Object.DestroyImmediate(picture);
			Object.DestroyImmediate(eye);
		}
	}
}
