/*
 * Fallback banner. Each time it is enabled it shows the next sprite from a rotation counter that
 * all instances share, and a click opens a store page for the matching URL entry. Width picks 50,
 * 90 or 110 from bands of screen height.
 */
using UnityEngine;

namespace Advertise {
	public class BuiltInBanner : MonoBehaviour {
		[SerializeField]
		public Sprite[] SpriteList;
		[SerializeField]
		private string[] URL;
		public UI2DSprite Sprite { get {
				if (sprite == null)
					sprite = GetComponent<UI2DSprite>();
				return sprite;
			} }
		public static int banner;
		private int current;

		private UI2DSprite sprite;

		public int Width {
			get {
				int h = Screen.height;
				if (h < 500)
					return 50;
				if (h < 900)
					return 90;
				return 110;
			}
		}

		protected void OnEnable() {
			UIEventListener.Get(gameObject).onClick = Click;
			// With 3 sprites, enables 0 to 3 show sprites 0, 1, 2, 0; URL needs at least as many
			// entries as SpriteList.
			current = banner % SpriteList.Length;
			Sprite.sprite2D = SpriteList[current];
			// The Sprite getter above has already filled the sprite field, so it can be used
			// directly here.
			sprite.leftAnchor.absolute = -Width;
			sprite.ResizeCollider();
			banner++;
		}

		public void Click(GameObject sender) {
			Application.OpenURL("market://details?id=" + URL[current]);
		}
	}
}
