/*
 * Asset that holds each ad provider's settings, editable in the inspector. It binds each object by
 * its own type, so a provider receives its nested Settings through constructor injection. Each
 * Settings class is a distinct type, so the five instance bindings do not collide.
 */
using UnityEngine;
using Zenject;
using Acme.Advertise.Providers;
using Acme.Advertise.Banners;

namespace Acme.Advertise
{
    [CreateAssetMenu(menuName = "Advertise/Advertise Settings", fileName = "AdvertiseSettings")]
    public class AdvertiseSettingsInstaller : ScriptableObjectInstaller<AdvertiseSettingsInstaller>
    {
        [Header("AdSdk")]
        public AdInterstitialProvider.Settings Interstitial;
        public AdVideoProvider.Settings Video;

        [Header("Thirdparty providers")] 
        public AdMobAdvertiseProvider.Settings AdMobInterstitial;

        public AdMobBannerProvider.Settings AdMobMma;
        public VungleProvider.Settings Vungle;


        public override void InstallBindings()
        {
            Container.BindInstance(Interstitial);
            Container.BindInstance(Video);

            Container.BindInstance(AdMobInterstitial);
            Container.BindInstance(AdMobMma);
            Container.BindInstance(Vungle);
        }
    }
}
