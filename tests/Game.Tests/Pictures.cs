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
}
