// Stand-in for the NGUI user-interface library: rectangles and widgets (UIRect with its anchors, UIWidget,
// UIBasicSprite, UISprite with UIAtlas/UISpriteData, UI2DSprite, UITexture, UILabel), UIPanel, UIRoot,
// UIDrawCall and AnimatedAlpha. Nothing is drawn: widgets keep their state (size, pivot, colour, text,
// sprite, texture) and anchors move and size them in their parent's space.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A rectangle of the UI: anchors (edges placed relative to a target's rectangle) and alpha.</summary>
public abstract class UIRect : MonoBehaviour {
	/// <summary>One edge's anchor: the point `relative` of the way across the target's rectangle, plus `absolute` units.</summary>
	[System.Serializable]
	public class AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		internal AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute) {
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	/// <summary>The UIRoot above this rectangle (or on it), if any.</summary>
	public UIRoot root { get { return GetComponentInParent<UIRoot>(); } }

	public abstract float alpha { get; set; }
	/// <summary>Bottom-left, top-left, top-right, bottom-right, in this object's space (a new array each time).</summary>
	public abstract Vector3[] localCorners { get; }
	public Vector3[] worldCorners {
		get {
			var corners = localCorners;
			for (int i = 0; i < 4; i++) corners[i] = transform.TransformPoint(corners[i]);
			return corners;
		}
	}

	/// <summary>Targets are looked up when the anchors are applied, so there is nothing to reset here.</summary>
	public void ResetAnchors() { }
	/// <summary>Places the anchored edges now.</summary>
	public void UpdateAnchors() {
		if (Anchored(leftAnchor) || Anchored(rightAnchor) || Anchored(bottomAnchor) || Anchored(topAnchor)) ApplyAnchors();
	}
	public void ResetAndUpdateAnchors() { ResetAnchors(); UpdateAnchors(); }
	/// <summary>Anchors follow their targets every frame.</summary>
	public void Update() { UpdateAnchors(); }

	internal abstract void ApplyAnchors();

	static bool Anchored(AnchorPoint a) { return a != null && a.target != null; }

	/// <summary>Where an anchored edge falls in `space` (null: world); keeps `current` when the edge has no target.</summary>
	internal static float Edge(AnchorPoint anchor, Transform space, bool horizontal, float current) {
		if (!Anchored(anchor)) return current;
		Vector3[] corners;
		var rect = anchor.target.GetComponent<UIRect>();
		var uiRoot = anchor.target.GetComponent<UIRoot>();
		if (rect != null) corners = rect.worldCorners;
		else if (uiRoot != null) corners = uiRoot.ScreenCorners();
		else corners = new[] { anchor.target.position, anchor.target.position, anchor.target.position, anchor.target.position };
		float min = float.PositiveInfinity, max = float.NegativeInfinity;
		foreach (var c in corners) {
			var p = space != null ? space.InverseTransformPoint(c) : c;
			var v = horizontal ? p.x : p.y;
			min = Mathf.Min(min, v);
			max = Mathf.Max(max, v);
		}
		return min + (max - min) * anchor.relative + anchor.absolute;
	}

	internal static Vector2 PivotOffset(UIWidget.Pivot pivot) {
		float x = pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft ? 0f
			: pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight ? 1f : 0.5f;
		float y = pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopRight ? 1f
			: pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight ? 0f : 0.5f;
		return new Vector2(x, y);
	}
}

/// <summary>A rectangle of width by height around its pivot, with a colour and a depth.</summary>
public class UIWidget : UIRect {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
	/// <summary>With BasedOnHeight the width follows the height (times aspectRatio); with BasedOnWidth the other way round.</summary>
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	/// <summary>The pivot as a fraction of the rectangle: (0, 0) bottom-left, (1, 1) top-right.</summary>
	public Vector2 pivotOffset { get { return PivotOffset(mPivot); } }

	public int width {
		get { return mWidth; }
		set {
			mWidth = Mathf.Max(0, value);
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
			else if (keepAspectRatio == AspectRatioSource.Free && mHeight > 0) aspectRatio = (float)mWidth / mHeight;
		}
	}
	public int height {
		get { return mHeight; }
		set {
			mHeight = Mathf.Max(0, value);
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
			else if (keepAspectRatio == AspectRatioSource.Free && mHeight > 0) aspectRatio = (float)mWidth / mHeight;
		}
	}

	/// <summary>The part of the rectangle drawn, as (xMin, yMin, xMax, yMax) fractions.</summary>
	public Vector4 drawRegion { get { return mDrawRegion; } set { mDrawRegion = value; } }
	/// <summary>Sliced borders (left, bottom, right, top); plain widgets have none.</summary>
	public virtual Vector4 border { get { return Vector4.zero; } set { } }

	public override Vector3[] localCorners {
		get {
			var po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	/// <summary>The UIPanel this widget belongs to: the nearest one on it or above it.</summary>
	public UIPanel panel { get { return GetComponentInParent<UIPanel>(); } }

	/// <summary>Sets the rectangle in the parent's space: (x, y) is its bottom-left corner.</summary>
	public void SetRect(float x, float y, float width, float height) {
		var po = pivotOffset;
		var z = transform.localPosition.z;
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		transform.localPosition = new Vector3(x + po.x * width, y + po.y * height, z);
	}

	/// <summary>Fits a BoxCollider on the same object to the rectangle.</summary>
	public void ResizeCollider() {
		var box = GetComponent<BoxCollider>();
		if (box == null) return;
		var c = localCorners;
		box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	internal override void ApplyAnchors() {
		var parent = transform.parent;
		var pos = transform.localPosition;
		var s = transform.localScale;
		var c = localCorners;
		float left = Edge(leftAnchor, parent, true, pos.x + c[0].x * s.x);
		float right = Edge(rightAnchor, parent, true, pos.x + c[2].x * s.x);
		float bottom = Edge(bottomAnchor, parent, false, pos.y + c[0].y * s.y);
		float top = Edge(topAnchor, parent, false, pos.y + c[2].y * s.y);
		var po = pivotOffset;
		if (s.x != 0f) mWidth = Mathf.Max(0, Mathf.RoundToInt((right - left) / s.x));
		if (s.y != 0f) mHeight = Mathf.Max(0, Mathf.RoundToInt((top - bottom) / s.y));
		transform.localPosition = new Vector3(left + po.x * (right - left), bottom + po.y * (top - bottom), pos.z);
	}
}

/// <summary>What sprites and textures share: how they are filled.</summary>
public class UIBasicSprite : UIWidget {
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected bool mInvert;

	public Type type { get { return mType; } set { mType = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
}

/// <summary>One sprite of an atlas: its name and size in pixels.</summary>
[System.Serializable]
public class UISpriteData {
	public string name = "Sprite";
	public int width, height;
}

/// <summary>An atlas: only the list of its sprites' names and sizes (there are no pixels here).</summary>
public class UIAtlas : MonoBehaviour {
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

/// <summary>A sprite of an atlas, named by spriteName.</summary>
public class UISprite : UIBasicSprite {
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = string.Empty;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }

	/// <summary>The atlas's entry for spriteName (null if the atlas lacks it); with no atlas, the widget's own size.</summary>
	public UISpriteData GetAtlasSprite() {
		if (mAtlas != null) return mAtlas.GetSprite(mSpriteName);
		return new UISpriteData { name = mSpriteName, width = mWidth, height = mHeight };
	}
}

/// <summary>A widget showing a Unity Sprite.</summary>
public class UI2DSprite : UIBasicSprite {
	[SerializeField] Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

/// <summary>A widget showing a whole texture.</summary>
public class UITexture : UIBasicSprite {
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMaterial;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Material material { get { return mMaterial; } set { mMaterial = value; } }
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget {
	[SerializeField] string mText = string.Empty;
	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

/// <summary>A panel: the widgets under it share its alpha, depth and clipping region.</summary>
public class UIPanel : UIRect {
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Clipping mClipping = Clipping.None;
	/// <summary>Centre x, centre y, width, height of the clipping region, in the panel's space.</summary>
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	/// <summary>How far the clipping region has been scrolled from baseClipRegion.</summary>
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>Rebuilds the draw calls in NGUI; nothing is drawn here.</summary>
	public void Refresh() { }

	/// <summary>The clipping region, or without clipping the screen as the UIRoot sees it.</summary>
	public override Vector3[] localCorners {
		get {
			if (mClipping == Clipping.None) {
				var r = root;
				var corners = r != null ? r.ScreenCorners() : UIRoot.ScreenCorners(null);
				for (int i = 0; i < 4; i++) corners[i] = transform.InverseTransformPoint(corners[i]);
				return corners;
			}
			float cx = mClipRange.x + mClipOffset.x, cy = mClipRange.y + mClipOffset.y, hw = mClipRange.z * 0.5f, hh = mClipRange.w * 0.5f;
			return new[] { new Vector3(cx - hw, cy - hh, 0f), new Vector3(cx - hw, cy + hh, 0f), new Vector3(cx + hw, cy + hh, 0f), new Vector3(cx + hw, cy - hh, 0f) };
		}
	}

	/// <summary>Anchors move the clipping region (a panel without clipping has nothing to anchor).</summary>
	internal override void ApplyAnchors() {
		if (mClipping == Clipping.None) return;
		var c = localCorners;
		float left = Edge(leftAnchor, transform, true, c[0].x), right = Edge(rightAnchor, transform, true, c[2].x);
		float bottom = Edge(bottomAnchor, transform, false, c[0].y), top = Edge(topAnchor, transform, false, c[2].y);
		mClipRange = new Vector4((left + right) * 0.5f - mClipOffset.x, (bottom + top) * 0.5f - mClipOffset.y, right - left, top - bottom);
	}
}

/// <summary>The top of a UI: how many UI units the screen is high.</summary>
public class UIRoot : MonoBehaviour {
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	/// <summary>Flexible: one unit a pixel; otherwise the screen is manualHeight units high.</summary>
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;

	public int activeHeight { get { return scalingStyle == Scaling.Flexible ? Screen.height : manualHeight; } }
	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }

	internal Vector3[] ScreenCorners() { return ScreenCorners(this); }
	/// <summary>The screen's corners in world space, centred on the root.</summary>
	internal static Vector3[] ScreenCorners(UIRoot root) {
		float adjust = root != null ? root.pixelSizeAdjustment : 1f;
		float hw = Screen.width * adjust * 0.5f, hh = Screen.height * adjust * 0.5f;
		var corners = new[] { new Vector3(-hw, -hh, 0f), new Vector3(-hw, hh, 0f), new Vector3(hw, hh, 0f), new Vector3(hw, -hh, 0f) };
		if (root != null) for (int i = 0; i < 4; i++) corners[i] = root.transform.TransformPoint(corners[i]);
		return corners;
	}
}

/// <summary>NGUI's batched geometry; there is none here.</summary>
public class UIDrawCall : MonoBehaviour {
	public static void ReleaseAll() { }
}

/// <summary>Applies its alpha field to the UIWidget or UIPanel on its object when enabled and every LateUpdate.</summary>
public class AnimatedAlpha : MonoBehaviour {
	[Range(0f, 1f)] public float alpha = 1f;

	void OnEnable() { LateUpdate(); }

	void LateUpdate() {
		var widget = GetComponent<UIWidget>();
		var panel = GetComponent<UIPanel>();
		if (widget != null) widget.alpha = alpha;
		if (panel != null) panel.alpha = alpha;
	}
}
