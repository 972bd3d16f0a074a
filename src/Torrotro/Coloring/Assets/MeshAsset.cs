/*
 * Pairs a mesh with its colorable regions, and can build those regions by grouping triangles that
 * share vertex indices. PackRegions walks the triangles in order and adds each one to the first
 * region that already holds one of its vertices. Later regions that also match are merged into
 * that first region, so each final region is a connected set of vertex indices. Every region it
 * builds starts white.
 */
using Torrotro.Coloring.Assets;
using UnityEngine;

namespace Torrotro.Coloring.Assets {
	public class MeshAsset {
		public readonly Mesh Mesh;
		public readonly Region[] Regions;

		public MeshAsset(Mesh mesh, Region[] regions) {
			Mesh = mesh;
			Regions = regions;
			// Bounds are recomputed from the given vertices, so callers don't need to do it.
			Mesh.RecalculateBounds();
		}

		public static Region[] PackRegions(Mesh mesh) {
			var triangles = mesh.triangles;
			// Despite its name, this is the number of triangle indices, which the loop steps
			// through three at a time.
			var vertexCount = triangles.Length;

			var regions = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
			// Regions absorbed by a merge are collected here and removed after the scan, because
			// the scan caches regions.Count.
			var remove = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();

			for (var vertexIndex = 0; vertexIndex < vertexCount; vertexIndex += 3) {
				var point1 = triangles[vertexIndex];
				var point2 = triangles[vertexIndex + 1];
				var point3 = triangles[vertexIndex + 2];

				System.Collections.Generic.List<int> sharedRegion = null;
				for (int i = 0, len = regions.Count; i < len; i++) {
					var region = regions[i];

					if (region.Contains(point1) || region.Contains(point2) || region.Contains(point3)) {
						// Merge example: with A={0,1,2} and B={3,4,5}, the triangle (2,3,6) first
						// adds 3 and 6 to A. It then finds B, copies 4 and 5 into A, and marks B
						// for removal.
						if (sharedRegion != null) {
							for (int j = 0, jLen = region.Count;j < jLen;j++) {
								var index = region[j];
								if (!sharedRegion.Contains(index))
									sharedRegion.Add(index);
							}
							remove.Add(region);
						}
						else {
							if (!region.Contains(point1)) region.Add(point1);
							if (!region.Contains(point2)) region.Add(point2);
							if (!region.Contains(point3)) region.Add(point3);
							sharedRegion = region;
						}
					}
				}

				if (sharedRegion == null) {
					var newRegion = new System.Collections.Generic.List<int>();
					newRegion.Add(point1);
					newRegion.Add(point2);
					newRegion.Add(point3);
					regions.Add(newRegion);
				}

				while (remove.Count > 0) {
					regions.Remove(remove[0]);
					remove.RemoveAt(0);
				}
			}

			var result = new System.Collections.Generic.List<Region>();
			for (int i = 0, len = regions.Count; i < len; i++) {
				var region = regions[i];
				var structure = new Region() { color = Color.white, data = region.ToArray() };
				result.Add(structure);
			}
			return result.ToArray();
		}
	}
}
