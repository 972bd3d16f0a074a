/*
 * Wraps a mesh whose regions are lists of vertex indices, keeping one color per vertex. SetColor
 * and Clear write into that array and Redraw pushes it to the mesh, so colors set through SetColor
 * appear only after Redraw. The constructor also remaps the UVs so the mesh spans a 1024-unit
 * square.
 */
using Torrotro.Coloring.Assets;
using Torrotro.Coloring.Utils;
using UnityEngine;

namespace Torrotro.Coloring.Playing
{
	public class Canvas
	{
		public const  float     MaskSize = 1024f;
		private readonly MeshAsset _asset;
		private readonly MeshFilter _filter;
		private readonly Color32[]     _colors;
		public readonly  Rect          Rect;

		public Canvas(MeshFilter filter, MeshAsset asset)
		{
			_filter = filter;
			_asset  = asset;

			var vertices = _asset.Mesh.vertices;
			var uv       = _asset.Mesh.uv;

			var half = new Vector2(MaskSize / 2, MaskSize / 2);

			for (int i = 0, count = uv.Length; i < count; i++)
			{
				// Vertex positions are expected within plus or minus 512: a vertex at x 256, y
				// -512 gets uv (0.75, 0).
				uv[i] = new Vector2((half.x + vertices[i].x) / MaskSize, (half.y + vertices[i].y) / MaskSize);
			}

			_filter.mesh    = _asset.Mesh;
			_filter.mesh.uv = uv;
			_filter.mesh.UploadMeshData(false);
			_colors = new Color32[vertices.Length];

			Rect = new Rect(0, 0, MaskSize, MaskSize);
		}

		public void Clear(Color32 color)
		{
			for (int i = 0, count = _colors.Length; i < count; i++) 
				_colors[i] = color;

			Redraw();
		}

		public Color32 GetColor(int index)
		{
			// A region's color is read from its first vertex; indices wrap, so with 10 regions
			// index 12 reads region 2.
			return _colors[_asset.Regions[index % _asset.Regions.Length].data[0]];
		}

		public void SetColor(int index, Color32 color)
		{
			try
			{
				var region = _asset.Regions[index % _asset.Regions.Length];
				for (int i = 0, count = region.data.Length; i < count; i++)
				{
					_colors[region.data[i]] = color;
				}
			}
			catch (System.Exception e)
			{
				// On failure the error is logged and the colors written so far are pushed to the
				// mesh.
				D.Error(e);
				Redraw();
			}
		}

		public int Length { get { return _asset.Regions.Length; } }

		public float Progress
		{
			get
			{
				// Counts vertices that are not white, so a canvas cleared to white reads 0 and a
				// fully painted one reads 1.
				float progress = 0f;
				float count    = _colors.Length;
				Color32 empty  = Color.white;

				for (int i = 0, length = (int)count; i < length; i++)
				{
					if (!ColorUtils.Equals(empty, _colors[i]))
					{
						progress ++;
					}
				}

				return progress/count;
			}
		}

		public void Redraw()
		{
			_filter.mesh.colors32 = _colors;
		}
	}
}
