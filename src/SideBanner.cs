/*
 * Shifts a UI panel's left and right anchors by the side banner's width so content sits beside it.
 * With ads off it hides the banner. Offline it shows the built-in banner and checks every 10
 * seconds whether ads have been turned off; online it shows the SDK banner and polls to follow its
 * width.
 */
using UnityEngine;
using System.Collections;
using Advertise;

public class SideBanner : MonoBehaviour {
	[SerializeField]
	BuiltInBanner builtInBanner;

	UIPanel widget;
	float rightRelative, leftRelative;
	int rightAbsolute, leftAbsolute;
	float bannerWidth;

	void Start() {
		widget = GetComponent<UIPanel>();
		if (AdvertiseStatic.IsNoAds) {
			AdvertiseStatic.HideBanner(BannerType.Side);
		} else {
			int width = 0;
			if (AdvertiseStatic.IsNoInternet) {
				builtInBanner.gameObject.SetActive(true);
				width = builtInBanner.Width;
				StartCoroutine(CheckNoAds());
			} else {
				AdvertiseStatic.ShowBanner(BannerType.Side);
				width = (int)AdvertiseStatic.BannerSize(BannerType.Side).x;
				StartCoroutine(Resize());
			}
			// The original anchor offsets are saved so that every later resize adds the width to
			// them and shifts never stack.
			rightRelative = widget.rightAnchor.relative;
			rightAbsolute = widget.rightAnchor.absolute;
			leftRelative = widget.leftAnchor.relative;
			leftAbsolute = widget.leftAnchor.absolute;

			// Width is in screen pixels; multiplying by pixelSizeAdjustment converts it to UI
			// units before it is added to the offsets.
			widget.rightAnchor.Set(rightRelative, rightAbsolute + width * widget.root.pixelSizeAdjustment);
			widget.leftAnchor.Set(leftRelative, leftAbsolute + width * widget.root.pixelSizeAdjustment);
		}
	}

	IEnumerator CheckNoAds() {
		while(true) {
			yield return new WaitForSeconds(10);
			if (AdvertiseStatic.IsNoAds) {
				// The SDK banner is hidden here only while still offline; the built-in one is
				// always turned off.
				if (AdvertiseStatic.IsNoInternet)
					AdvertiseStatic.HideBanner(BannerType.Side);
				builtInBanner.gameObject.SetActive(false );
				// ResizeHandler reads the width from the SDK again and moves the anchors to the
				// saved offsets plus that width.
				bannerWidth = 0;
				ResizeHandler();
				yield break;
			}
		}
		
	}
	IEnumerator Resize() {
		while (true) {
			// Polls every 0.25 s while the last measured width is 61, otherwise every second.
			if (bannerWidth == 61)
				yield return new WaitForSeconds(.25f);
			else
				yield return new WaitForSeconds(1);
			if (AdvertiseStatic.IsNoAds) {
				AdvertiseStatic.HideBanner(BannerType.Side);
				yield break;
			}

			ResizeHandler();
		}
	}

	void ResizeHandler() {
		bannerWidth = (int)AdvertiseStatic.BannerSize(BannerType.Side).x;
		float realWidth = bannerWidth * widget.root.pixelSizeAdjustment;
		// Offsets are rounded to whole units.
		widget.rightAnchor.Set(rightRelative, Mathf.Round(rightAbsolute + realWidth));
		widget.leftAnchor.Set(leftRelative, Mathf.Round(leftAbsolute + realWidth));
	}

}
