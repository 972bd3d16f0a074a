// Stand-in for the Google Mobile Ads SDK: no ad is ever loaded, so IsLoaded stays false and a show prints one "[ad]" line.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }

			public AdRequest Build() { return new AdRequest(); }
		}
	}

	/// <summary>Sizes in dp as the SDK gives them; SmartBanner is 0 x 0 (it takes the screen's width).</summary>
	public class AdSize {
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		public static readonly AdSize IABBanner = new AdSize(468, 60);
		public static readonly AdSize Leaderboard = new AdSize(728, 90);
		public static readonly AdSize SmartBanner = new AdSize(0, 0);

		AdSize(int width, int height) {
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}

	public enum AdPosition {
		Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center
	}

	public class BannerView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		/// <summary>Loads nothing.</summary>
		public void LoadAd(AdRequest request) { }

		public void Show() { Console.Out.WriteLine("[ad] AdMob banner not available"); }

		public void Hide() { }
	}

	public class InterstitialAd {
		/// <summary>Declared for the caller's handler; never raised, as no ad is ever shown.</summary>
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		/// <summary>Loads nothing.</summary>
		public void LoadAd(AdRequest request) { }

		public bool IsLoaded() { return false; }

		public void Show() { Console.Out.WriteLine("[ad] AdMob interstitial not available"); }
	}
}
