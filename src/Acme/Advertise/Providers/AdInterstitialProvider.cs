/*
 * Interstitial provider on the shared AdSdk: Preload asks the SDK to prepare a fullscreen ad, and
 * Show asks it to display one. Show returns true without checking readiness and ignores its kind
 * argument. The Kind the provider serves comes from Settings and defaults to Fullscreen.
 */
using Acme.Advertise.Ad;
using UnityEngine;
using Zenject;

namespace Acme.Advertise.Providers
{
public class AdInterstitialProvider : IAdvertiseProvider, IAdvertisePreload
        {
            private readonly AdSdk sdk;
   
            private readonly Settings settings;
   
            [Inject]
            public AdInterstitialProvider(AdSdk sdk, Settings settings)
            {
                this.sdk = sdk;
                this.settings = settings;
                Kind = settings.Kind;
            }
   
            public AdvertiseKind Kind { get; private set; }
   
            public bool Show(AdvertiseKind kind)
            {
                sdk.ShowFullscreen();
                return true;
            }
   
            public void Preload()
            {
                sdk.PreloadFullscreen();
            }
   
            [System.Serializable]
            public class Settings
            {
                public AdvertiseKind Kind = AdvertiseKind.Fullscreen;
            }
        }
}
