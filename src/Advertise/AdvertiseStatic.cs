/*
 * Static front over an injected ad controller and ad SDK. The injected constructor stores both in
 * static fields and preloads a paid video, so every static call needs that construction to have
 * run first. It also counts game plays to pace fullscreen ads and keeps the no-ads flag in prefs.
 */
using System;
using DG.Tweening;
using Prime31;
using UnityEngine;
using Zenject;
using Acme.Advertise;
using Acme.Advertise.Ad;

namespace Advertise {
	[Obsolete]
	public class AdvertiseStatic {
		static AdvertiseController _controller;
		static AdSdk _adSdk;

		[Obsolete]
		[Inject]
		public AdvertiseStatic(AdvertiseController controller, AdSdk adSdk) {
			_controller = controller;
			_adSdk = adSdk;
			PaidPreload(AdvertiseKind.Video);
		}
		public static void SendEvent(string value) {
			_adSdk.SendEvent(value);
		}
		public static bool Show(AdvertiseKind kind) {
			return _controller.Show(kind);
		}

		public static bool Paid(AdvertiseKind kind) {
			return _controller.Paid(kind);
		}

		public static bool Preload(AdvertiseKind kind) {
			return _controller.Preload(kind);
		}

		public static bool PaidPreload(AdvertiseKind kind) {
			return _controller.PaidPreload(kind);
		}

		private static int playGameEvent;
		static TweenCallback preloadFullscreen;

		/// <summary>
		/// Call 1 does nothing, call 2 only preloads so an ad is ready, and every call from 3 on
		/// shows a fullscreen ad, then preloads again 7.5 real seconds later.
		/// </summary>
		public static void PlayGameEvent() {
			playGameEvent++;
			if (playGameEvent > 2) {
				if (!IsNoAds) {
					Show(AdvertiseKind.Fullscreen);
					float intervalTime = 7.5F;

					// The callback is built once and reused for every delay.
					if (preloadFullscreen == null)
						preloadFullscreen = () =>
						{
							Preload(AdvertiseKind.Fullscreen);
						};
					DOVirtual.DelayedCall(intervalTime, preloadFullscreen, ignoreTimeScale : true);
				}
			}
			else if (playGameEvent == 2 && !IsNoAds) 
				Preload(AdvertiseKind.Fullscreen);
		}

		public static bool IsNoInternet
		{
			get
			{
				return Application.internetReachability == NetworkReachability.NotReachable;
			}
		}

		public static void SetVideoCallback(Action action) {
			_adSdk.OnVideoFinishedCallback = action;
		}

		public static bool IsNoAds {
			get {
				// A missing key is written as 0 so later reads find it; only a stored 1 turns ads
				// off.
				if (P31Prefs.hasKey("NOADS"))
					return P31Prefs.getInt("NOADS") == 1;
				P31Prefs.setInt("NOADS", 0);
				return false;
			}
		}

		public static void ShowBanner(BannerType kind) {
			if (kind == BannerType.Side)
				_adSdk.CreateBanner();
		}

		public static Vector2 BannerSize(BannerType kind) {
			// kind is not used, and the height is always 0; only the width comes from the SDK.
			return new Vector2(_adSdk.GetBannerSize(), 0);
		}

		public static void HideBanner(BannerType kind) {
			if (kind == BannerType.Side)
				_adSdk.DestroyBanner();
		}
	}
}
