/*
 * Shows and hides the banner through the injected provider, skipping Show for users with no-ads
 * and hiding the banner when no-ads is obtained. Initialize subscribes to the no-ads signal and
 * Dispose removes that subscription, so the controller reacts only between the container's
 * initialize and dispose calls.
 */
using System;
using Acme.Advertise.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Advertise
{
public class BannerController : IInitializable, IDisposable
        {
            private readonly IBannerProvider provider;
            private readonly AdvertiseSignal.OnNoAdsObtained onNoAdsObtained;
            private readonly IGetNoAdsStatus noAdsStatus;
   
            [Inject]
            public BannerController(AdvertiseSignal.OnNoAdsObtained onNoAdsObtained, IGetNoAdsStatus noAdsStatus, IBannerProvider provider)
            {
                D.Log("BannerController", "Create");
                this.onNoAdsObtained = onNoAdsObtained;
                this.noAdsStatus = noAdsStatus;
                this.provider = provider;
            }
   
            public void Initialize()
            {
                D.Log("BannerController", "Initialize");
                onNoAdsObtained.Listen(OnNoAdsObtained);
            }
   
            public void Dispose()
            {
                onNoAdsObtained.Unlisten(OnNoAdsObtained);
            }
   
            /// <summary>
            /// A false status is ignored, so nothing is shown here; the banner changes only on the
            /// next Show or Hide call.
            /// </summary>
            private void OnNoAdsObtained(bool status)
            {
                if (status)
                {
                    Hide();
                }
            }
   
            public void Show()
            {
                    // Hide is not gated by this flag, so hiding always reaches the provider.
                    if (!noAdsStatus.HasNoAds)
                    {
                        provider.Show();
                    }
            }
   
            public void Hide()
            {
                provider.Hide();
            }
   
            public Vector2 Size()
            {
                return provider.Size();
            }
        }
}
