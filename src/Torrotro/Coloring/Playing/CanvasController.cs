/*
 * Maps canvas positions to region indices through an ID mask. The constructor paints each region
 * with a color that encodes its index, renders that to pixels, then clears the canvas to white.
 * GetIndex later reads the stored pixel under a position and decodes the index. Painting, reading
 * and palette queries then go through Canvas by region index.
 */
using Torrotro.Coloring.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Torrotro.Coloring.Playing
{
	public class CanvasController
	{
		private readonly Canvas _canvas;
		private readonly Color32[] _mask;

		public CanvasController(Canvas canvas, CanvasRenderer renderer)
		{
			_canvas = canvas;

			// Order matters: the mask must be rendered before the clear, or every pixel would read
			// as white.
			Mask();
			_mask = renderer.Render().GetPixels32();

			Clear(Color.white);
		}

		private void Mask()
		{
			for (int i = 1, count = _canvas.Length + 1; i < count; i++)
			{
				// The index plus one goes into red and green: region 299 becomes 300, which gives
				// red 44 and green 1, and blue stays 0 below 65536 regions.
				var color = new Color32((byte)(i % 256), (byte)(i / 256 % 65536), (byte)(i / 256 / 256), 255);
				_canvas.SetColor(i - 1, color);
			}

			_canvas.Redraw();
		}

		public void Clear(Color32 color)
		{
			_canvas.Clear(color);
		}

		public bool SetColor(Vector2 position, Color32 color)
		{
			int i = GetIndex(position);
			if (i == -1) return false;

			_canvas.SetColor(i, color);
			_canvas.Redraw();

			return true;
		}

		public void SetColor(int index, Color32 color)
		{
			_canvas.SetColor(index, color);
			_canvas.Redraw();
		}

		public Color32 GetColor(Vector2 position)
		{
			int i = GetIndex(position);

			return i == -1 ? (Color32)ColoringConst.Empty : _canvas.GetColor(i);
		}

		public Color32[] GetPalette()
		{
			List<Color32> list = new List<Color32>();

			for (int i = 0, count = _canvas.Length; i < count; i++)
			{
				var color = _canvas.GetColor(i);
				if (!list.Contains(color))
				{
					list.Add(color);
				}
			}

			return list.ToArray();
		}

		public Color32[] GetColors()
		{
			var colors = new Color32[_canvas.Length];

			for (int i = 0, length = colors.Length; i < length; i++)
			{
				colors[i] = _canvas.GetColor(i);
			}

			return colors;
		}

		public int GetIndex(Vector2 position)
		{
			var rect = _canvas.Rect;
			if (!rect.Contains(position))
				return -1;

			// Uses the rect width as the row stride, so the rendered texture is expected to be
			// 1024 pixels wide.
			var color = _mask[(int)position.x + (int)position.y * (int)_canvas.Rect.width];

			// Blue 255, as in white, marks a pixel outside every region; otherwise 44 + 1 × 256 −
			// 1 gives back region 299.
			if (color.b == 255) return -1;
			return (color.r + color.g * 256) - 1;
		}

		public float Progress { get { return _canvas.Progress; } }
	}
}
