/*
 * Banner provider that switches the banner through the shared AdSdk: Show makes it visible and
 * Hide makes it invisible. No state is kept here.
 */
using Acme.Advertise.Ad;
using Zenject;
using UnityEngine;
using System;
using Acme.Advertise;

namespace Acme.Advertise.Banners
{
public class AdBannerProvider : IBannerProvider
        {
            private AdSdk sdk;
   
            [Inject]
            public AdBannerProvider(AdSdk sdk)
            {
                this.sdk = sdk;
            }
   
            public void Hide()
            {
                sdk.SetBannerVisible(false);
            }
   
            public void Show()
            {
                sdk.SetBannerVisible(true);
            }
   
            public Vector2 Size()
            {
                throw new Exception("NOT IMPLEMENTED");
            }
        }
}
