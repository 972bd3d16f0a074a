/*
 * Builds a single horizontal row of banner widgets for a banner section. CreateBanners clears the
 * section's old items, adds a container sized from the banners' widths, adds one prefab per
 * banner, and then anchors each banner to its neighbours so they sit side by side. bannersList
 * holds the widgets of the latest build only, and the anchoring pass depends on its order.
 */
using DLC;
using UnityEngine;
using System;
using System.Collections.Generic;

public class BannerLayout
{

	List<GameObject> bannersList;
	GameObject bannerPrefab;
	int bannersLength;
	public BannerLayout (GameObject bannerPrefab)
	{
		bannersList = new List<GameObject> ();
		this.bannerPrefab = bannerPrefab;
		bannersLength = 0;
	}

	/// <summary>
	/// Does nothing unless the section's content type is BANNER, so it can be called for every
	/// section.
	/// </summary>
	public void CreateBanners (SectionBehaviour uiSection, StoreSection section)
	{
		if (section.ContentType != StoreSectionContentType.BANNER) {
			return;
		}
		foreach (Transform child in uiSection.itemsList) {
			UnityEngine.Object.Destroy (child.gameObject);
		}
		bannersList.Clear ();
		CreateBannerHorizontalLayout (uiSection, section);
		uiSection.ContentType = section.ContentType;
		uiSection.ShowInFilter = section.AlwaysShowInFilter;
	}

	private GameObject AddBannerToRow (StoreBanner banner, Transform row)
	{
		return NGUITools.AddChild (row.gameObject, bannerPrefab);
	}

	private void CreateBannerHorizontalLayout (SectionBehaviour uiSection, StoreSection section)
	{
		
		List<StoreBanner> banners = section.Banners;
		bannersLength = GetMaxBannersLength ( banners);
		GameObject rows = AddBannerContainer (uiSection.gameObject, bannersLength,banners.Count);
		foreach (StoreBanner banner in banners) {
			bannersList.Add (AddBannerToRow (banner, rows.gameObject.transform));
		}
		UpdateBannersSize (rows.transform);

	}

	/// <summary>
	/// A lone banner is anchored to the container on both sides. Otherwise each banner's left side
	/// follows the previous widget, or the container for the first, and its right side follows the
	/// next widget, or the container for the last. With zero banners the loop does not run.
	/// </summary>
	void UpdateBannersSize (Transform parent)
	{
		

		if (bannersList.Count == 1) {
			UpdateBannerAnchors (bannersList [0], parent, parent, 0);
		} else {
			for (int i = 0; i < bannersList.Count; i++) {
				if (i == 0) {
					UpdateBannerAnchors (bannersList [i], parent, bannersList [i + 1].transform, i);
				} else if (i == bannersList.Count - 1) {
					UpdateBannerAnchors (bannersList [i], bannersList [i - 1].transform, parent, i);
				} else {
					UpdateBannerAnchors (bannersList [i], bannersList [i - 1].transform, bannersList [i + 1].transform, i);
				}
			}
		}
	
	}

	/// <summary>
	/// Both anchors have a 5-pixel offset. With three banners, the first spans from the container's
	/// left edge to the second banner's left edge, the middle one from the first's right edge to
	/// the third's left edge, and the last from the second's right edge to the container's right
	/// edge. Width is driven by the anchors and height by the aspect ratio.
	/// </summary>
	void UpdateBannerAnchors (GameObject banner, Transform leftPosition, Transform RightPosition, int currentBannerPosition)
	{
		UIWidget widget = banner.GetComponent<UIWidget> ();
		widget.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		widget.leftAnchor.Set (0, 5f);
		widget.rightAnchor.Set (0, 5f);
		widget.leftAnchor.target = leftPosition;
		widget.rightAnchor.target = RightPosition;

		if (bannersList.Count > 1) {
			if (currentBannerPosition == 0) {
				widget.leftAnchor.relative = 0;
				widget.rightAnchor.relative = 0;
			} else if (currentBannerPosition == bannersList.Count - 1) {
				widget.leftAnchor.relative = 1;
				widget.rightAnchor.relative = 1;
			} else {
				widget.leftAnchor.relative = 1;
				widget.rightAnchor.relative = 0;
			}
		} else {
			widget.leftAnchor.relative = 0;
			widget.rightAnchor.relative = 1f;
		}
		widget.ResetAndUpdateAnchors ();
	}

	int GetMaxBannersLength (List<StoreBanner> banners)
	{

		int length = 0;
		foreach (StoreBanner banner in banners) {
			length += (int)banner.Size.x;
		}
		return length;
	}

	/// <summary>
	/// The width is the sum of the banner widths plus 20 per banner, so widths 200, 300 and 100
	/// give 600 + 60 = 660.
	/// </summary>
	GameObject AddBannerContainer (GameObject parent,int containerWidth, int bannersCount)
	{
		GameObject item = NGUITools.AddChild (parent);
		item.name = "bannerLayout";
		UIWidget widget = item.AddComponent<UIWidget> ();
		widget.width =  containerWidth+ 20 *bannersCount;

		return item;
	}
}
