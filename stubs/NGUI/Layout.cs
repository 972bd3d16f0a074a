// Stand-in for the NGUI user-interface library: layout and scrolling. UIGrid and UITable (Reposition
// lays the children out in cells), UIScrollView (a drag moves the panel and its clip offset),
// UIDragScrollView, UICenterOnChild, and NGUITools (AddChild, Destroy, GetActive).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Lays its children out in cells of cellWidth by cellHeight, maxPerLine to a line (0: one line).</summary>
public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }
	/// <summary>None keeps the sibling order; Alphabetic sorts by name; Horizontal/Vertical by current position.</summary>
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Which point of the laid-out block sits at the grid's origin (TopLeft: the first cell's centre).</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Inactive children take no cell.</summary>
	public bool hideInactive = true;

	void Start() { Reposition(); }

	public void Reposition() {
		var children = UITable.Children(transform, hideInactive, (int)sorting);
		var cells = new List<Vector2>();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (var child in children) {
			cells.Add(arrangement == Arrangement.Horizontal ? new Vector2(x, y) : new Vector2(y, x));
			maxX = Mathf.Max(maxX, arrangement == Arrangement.Horizontal ? x : y);
			maxY = Mathf.Max(maxY, arrangement == Arrangement.Horizontal ? y : x);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
		var po = UIRect.PivotOffset(pivot);
		float fx = Mathf.Lerp(0f, maxX * cellWidth, po.x), fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
		for (int i = 0; i < children.Count; i++) {
			var t = children[i];
			t.localPosition = new Vector3(cells[i].x * cellWidth - fx, 0f - cells[i].y * cellHeight - fy, t.localPosition.z);
		}
	}
}

/// <summary>Lays its children out in rows of `columns` (0: one row), each cell as big as the widgets of its column and row.</summary>
public class UITable : MonoBehaviour {
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	/// <summary>Space on each side of every cell.</summary>
	public Vector2 padding = Vector2.zero;

	void Start() { Reposition(); }

	public void Reposition() {
		var children = Children(transform, hideInactive, (int)sorting);
		int count = children.Count, cols = columns > 0 ? columns : Mathf.Max(count, 1);
		var mins = new Vector3[count];
		var maxs = new Vector3[count];
		var widths = new float[cols];
		var heights = new float[(count + cols - 1) / cols];
		for (int i = 0; i < count; i++) {
			Bounds(children[i], out mins[i], out maxs[i]);
			widths[i % cols] = Mathf.Max(widths[i % cols], maxs[i].x - mins[i].x);
			heights[i / cols] = Mathf.Max(heights[i / cols], maxs[i].y - mins[i].y);
		}
		for (int i = 0; i < count; i++) {
			float x = padding.x, y = padding.y;
			for (int c = 0; c < i % cols; c++) x += widths[c] + padding.x * 2f;
			for (int r = 0; r < i / cols; r++) y += heights[r] + padding.y * 2f;
			var t = children[i];
			t.localPosition = new Vector3(x - mins[i].x, direction == Direction.Down ? -y - maxs[i].y : y - mins[i].y, t.localPosition.z);
		}
	}

	/// <summary>The children to lay out, in layout order (sorting: the grid's or the table's Sorting as int).</summary>
	internal static List<Transform> Children(Transform parent, bool hideInactive, int sorting) {
		var list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++) {
			var child = parent.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == 1) list = list.OrderBy(t => t.gameObject.name, System.StringComparer.Ordinal).ToList();
		else if (sorting == 2) list = list.OrderBy(t => t.localPosition.x).ToList();
		else if (sorting == 3) list = list.OrderBy(t => -t.localPosition.y).ToList();
		return list;
	}

	/// <summary>The rectangle the active widgets of a child's hierarchy cover, in its parent's units relative to the child.</summary>
	static void Bounds(Transform child, out Vector3 min, out Vector3 max) {
		min = max = Vector3.zero;
		bool any = false;
		foreach (var widget in child.GetComponentsInChildren<UIWidget>()) {
			foreach (var corner in widget.worldCorners) {
				var p = Vector3.Scale(child.InverseTransformPoint(corner), child.localScale);
				min = any ? Vector3.Min(min, p) : p;
				max = any ? Vector3.Max(max, p) : p;
				any = true;
			}
		}
	}
}

/// <summary>A scrolled panel: a drag moves the object by the drag (along its movement) and the panel's clip offset back.</summary>
public class UIScrollView : MonoBehaviour {
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	/// <summary>With Custom movement: how much of a drag's x and y is applied.</summary>
	public Vector2 customMovement = new Vector2(1f, 0f);
	bool moved;
	Vector3 startPosition;
	Vector2 startOffset;

	public bool canMoveHorizontally {
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}
	bool canMoveVertically {
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>Scrolls back to where the view was before it was first moved.</summary>
	public void ResetPosition() {
		if (!moved) return;
		transform.localPosition = startPosition;
		var panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = startOffset;
	}

	/// <summary>Applies the drag UICamera is delivering (in screen pixels, turned into UI units).</summary>
	public void Drag() {
		var d = UICamera.dragDelta;
		var root = GetComponentInParent<UIRoot>();
		if (root != null) d *= root.pixelSizeAdjustment;
		Vector2 move;
		switch (movement) {
			case Movement.Horizontal: move = new Vector2(d.x, 0f); break;
			case Movement.Vertical: move = new Vector2(0f, d.y); break;
			case Movement.Custom: move = Vector2.Scale(d, customMovement); break;
			default: move = d; break;
		}
		MoveRelative(move);
	}

	/// <summary>Moves the content by `relative` (in the view's space), keeping the clipping region where it was on screen.</summary>
	internal void MoveRelative(Vector2 relative) {
		var panel = GetComponent<UIPanel>();
		if (!moved) {
			moved = true;
			startPosition = transform.localPosition;
			startOffset = panel != null ? panel.clipOffset : Vector2.zero;
		}
		transform.localPosition += Vector3.Scale(relative, transform.localScale);
		if (panel != null) panel.clipOffset -= relative;
	}

	/// <summary>The centre of what the view shows, in its own space.</summary>
	internal Vector3 ViewCentre() {
		var panel = GetComponent<UIPanel>();
		if (panel == null || panel.clipping == UIPanel.Clipping.None) return Vector3.zero;
		return new Vector3(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y, 0f);
	}

	internal Vector2 Restrict(Vector2 offset) {
		return new Vector2(canMoveHorizontally ? offset.x : 0f, canMoveVertically ? offset.y : 0f);
	}
}

/// <summary>Passes drags on its object to a scroll view (the nearest above it unless one is set).</summary>
public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;

	void OnEnable() { Find(); }

	void Find() { if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>(); }

	protected virtual void OnPress(bool pressed) { Find(); }

	protected virtual void OnDrag(Vector2 delta) {
		Find();
		if (scrollView && NGUITools.GetActive(this)) scrollView.Drag();
	}
}

/// <summary>Scrolls the view above it so that one of its children is in the middle.</summary>
public class UICenterOnChild : MonoBehaviour {
	GameObject mCentered;


	/// <summary>Centres on the active child nearest to the middle of the view.</summary>
	public void Recenter() {
		var view = GetComponentInParent<UIScrollView>();
		if (view == null) return;
		var centre = view.transform.TransformPoint(view.ViewCentre());
		Transform closest = null;
		float best = float.PositiveInfinity;
		for (int i = 0; i < transform.childCount; i++) {
			var child = transform.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			var d = (child.position - centre).sqrMagnitude;
			if (d < best) { best = d; closest = child; }
		}
		if (closest != null) CenterOn(closest);
		else mCentered = null;
	}

	/// <summary>Moves the view at once so that the target is at its centre (along the directions it scrolls).</summary>
	public void CenterOn(Transform target) {
		var view = GetComponentInParent<UIScrollView>();
		if (view == null || target == null) return;
		var offset = (Vector2)(view.transform.InverseTransformPoint(target.position) - view.ViewCentre());
		view.MoveRelative(-view.Restrict(offset));
		mCentered = target.gameObject;
	}
}

/// <summary>NGUI's helpers the game calls.</summary>
public static class NGUITools {
	/// <summary>A new empty object under parent, at its origin.</summary>
	public static GameObject AddChild(GameObject parent) {
		var go = new GameObject();
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
			Place(go, parent);
		}
		return go;
	}

	/// <summary>A copy of prefab under parent, at its origin with scale one.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		var go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
		if (parent != null) Place(go, parent);
		return go;
	}

	static void Place(GameObject go, GameObject parent) {
		var t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// Destroys an object at the end of the frame, but takes a GameObject (or a Transform's object) out of
	/// its parent at once, so the parent's childCount drops now. An object that was inactive stays inactive.
	/// </summary>
	public static void Destroy(Object obj) {
		if (!obj) return;
		var go = obj as GameObject;
		if (obj is Transform t) go = t.gameObject;
		if (go == null) { Object.Destroy(obj); return; }
		if (go.transform.parent != null) {
			if (!go.activeInHierarchy) go.SetActive(false);
			go.transform.parent = null;
		}
		Object.Destroy(go);
	}

	/// <summary>Whether the behaviour is enabled on an active object.</summary>
	public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }
}
