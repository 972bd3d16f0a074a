/*
 * Serves AdMob interstitials: Initialize loads the first ad, Show displays it only when it is
 * loaded, and closing it starts loading a new one. Each load builds a fresh request and
 * InterstitialAd and subscribes to its close event, so only one ad object is held at a time.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using Zenject;

namespace Acme.Advertise.Providers
{
public sealed class AdMobAdvertiseProvider : IAdvertiseProvider, IInitializable
        {
            #region SETTINGS
            [Serializable]
            public class Settings
            {
                public AdvertiseKind Kind;
                public string Key;
                public bool ChildDirectedTreatment = true;
            }
            #endregion

            private AdRequest adRequest;

            private InterstitialAd interstitial;

            private readonly Settings settings;
   
            public AdMobAdvertiseProvider(Settings settings)
            {
                this.settings = settings;
                Kind = settings.Kind;
            }
   
            public AdvertiseKind Kind { get; private set; }
   
            public void Initialize()
            {
                LoadAd();
            }
            public bool Show(AdvertiseKind kind)
            {
                // Needs Initialize to have run, since interstitial is null until LoadAd. Returns
                // false while the ad is still loading.
                if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                    return true;
                }
                return false;
            }
   
            private void LoadAd()
            {
                adRequest = new AdRequest.Builder()
                    .TagForChildDirectedTreatment(settings.ChildDirectedTreatment)
                    .Build();
                interstitial = new InterstitialAd(settings.Key);
                interstitial.OnAdClosed += OnAdClosed;
                interstitial.LoadAd(adRequest);
            }
   
            /// <summary>
            /// Unsubscribes from the spent ad before dropping it, so the old object no longer calls
            /// back here. It then loads a replacement, so the next Show has an ad on the way.
            /// </summary>
            void OnAdClosed(object sender, EventArgs args)
            {
                if (interstitial != null)
                {
                    interstitial.OnAdClosed -= OnAdClosed;
                    interstitial = null;
                }
                LoadAd();
            }
        }
}
