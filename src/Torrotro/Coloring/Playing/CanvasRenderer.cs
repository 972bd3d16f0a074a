/*
 * Renders a camera once into a render texture and copies the result into a new readable Texture2D.
 */
using UnityEngine;

namespace Torrotro.Coloring.Playing
{
	public class CanvasRenderer
	{
		private readonly Camera _camera;
		private readonly RenderTexture _renderTexture;

		public CanvasRenderer(Camera camera, RenderTexture renderTexture)
		{
			_camera = camera;
			_renderTexture = renderTexture;
		}
		
		public Texture2D Render()
		{
			_camera.targetTexture = _renderTexture;
			_camera.Render();
			_camera.targetTexture = null;
			// ReadPixels copies from the active render texture, so it is set here and reset
			// afterwards; Apply uploads the copied pixels.
			RenderTexture.active = _renderTexture;
			var texture = new Texture2D(_renderTexture.width, _renderTexture.height);
			texture.ReadPixels(new Rect(0, 0, _renderTexture.width, _renderTexture.height), 0, 0);
			texture.Apply();
			RenderTexture.active = null;
			
			return texture;
		}
	}
}
