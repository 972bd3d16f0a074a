/*
 * Shows a single AdMob banner built from the injected settings. The constructor maps the settings'
 * size enum onto an AdSize and creates the BannerView at once with the key, size and position. The
 * ad request is built and loaded only on the first Show. Later Show calls reuse that view, and
 * Hide only hides it, so the same banner returns on the next Show.
 */
using GoogleMobileAds.Api;
using Zenject;
using UnityEngine;
using System;

namespace Acme.Advertise.Banners
{
public sealed class AdMobBannerProvider : IBannerProvider
        {
            #region SETTINGS
            [Serializable]
            public class Settings
            {
                /// <summary>
                /// Ad unit identifier passed to BannerView.
                /// </summary>
                public string Key;
                /// <summary>
                /// Passed to the request builder as the child-directed treatment tag.
                /// </summary>
                public bool ChildDirectedTreatment;
                public AdMobBannerSize Size;
                public AdPosition Position;
            }

            public enum AdMobBannerSize
            {
                Banner,
                MediumRectangle,
                IABBanner,
                Leaderboard,
                SmartBanner
            }
            #endregion

            private BannerView bannerView;
            private AdRequest adRequest;

            private Settings settings;
            private AdSize adSize;
            private Vector2 adSizeCached;

   
            [Inject]
            public AdMobBannerProvider(Settings settings)
            {
                this.settings = settings;

                // Banner is the starting value, so an enum value outside the cases below, such as
                // one cast from an integer, falls back to the standard banner.
                adSize = AdSize.Banner;
                switch (settings.Size)
                {
                    case AdMobBannerSize.Banner:
                        adSize = AdSize.Banner;
                        break;
                    case AdMobBannerSize.MediumRectangle:
                        adSize = AdSize.MediumRectangle;
                        break;
                    case AdMobBannerSize.IABBanner:
                        adSize = AdSize.IABBanner;
                        break;
                    case AdMobBannerSize.Leaderboard:
                        adSize = AdSize.Leaderboard;
                        break;
                    case AdMobBannerSize.SmartBanner:
                        adSize = AdSize.SmartBanner;
                        break;
                }
                adSizeCached = new Vector2(adSize.Width, adSize.Height);

                bannerView = new BannerView(settings.Key, adSize, settings.Position);
            }
   
            public void Show()
            {
                // adRequest also marks whether the banner has loaded: it is null only before the
                // first Show, so the banner loads once and later calls just show it.
                if (adRequest == null)
                {
                    adRequest = new AdRequest.Builder()
                        .TagForChildDirectedTreatment(settings.ChildDirectedTreatment)
                        .Build();
                    bannerView.LoadAd(adRequest);
                }
                bannerView.Show();
            }
   
            public void Hide()
            {
                bannerView.Hide();
            }
   
            public Vector2 Size()
            {
                Debug.LogError("NOT IMPLEMENTED");
                return new Vector2();
            }
        }
}
