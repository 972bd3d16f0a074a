/*
 * Registers the advertising services with the dependency container: the ad signals, helper
 * adapters for no-ads status, currency and volume, the SDK-backed interstitial, video and banner
 * providers, and the ad and banner controllers. The helpers rest on nested classes that keep the
 * no-ads flag in an integer preference and read currency from the game's store assets. The
 * controllers are bound as single non-lazy instances, so they are created when the container
 * starts rather than on first request. BindAllInterfacesAndSelf lets the container drive any
 * IInitializable or IDisposable they implement.
 */
using System;
using Advertise;
using Acme.Advertise.Ad;
using Acme.Advertise.Banners;
using Acme.Interfaces;
using Acme.Advertise.Providers;
using DLC.Purchases;
using Soomla.Store;
using UnityEngine;
using Zenject;
using Acme.Advertise.Signals;


namespace Acme.Advertise
{
    public class AdvertiseInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            InstallSignals();
            InstallHelpers();
            InstallPlatformSpecific();
            InstallManagers();
        }

        private void InstallHelpers()
        {
            // Binds the INoAdsStatus, INoAdsMarket and ICurrencyAmount contracts that
            // GetNoAdsStatus and GetCurrencyAmount depend on, and logs an error each time bindings
            // install.
            UseMock();

            Container.Bind<IGetNoAdsStatus>().To<GetNoAdsStatus>().AsSingle();
            Container.Bind<IGetCurrencyAmount>().To<GetCurrencyAmount>().AsSingle();
            Container.Bind<IVolumeSettings>().To<VolumeSettings>().AsSingle();
        }

        private void InstallManagers()
        {
            Container.BindAllInterfacesAndSelf<AdvertiseController>().To<AdvertiseController>().AsSingle().NonLazy();
            Container.BindAllInterfacesAndSelf<BannerController>().To<BannerController>().AsSingle().NonLazy();
            Container.Bind<AdvertiseStatic>().To<AdvertiseStatic>().AsSingle().NonLazy();
        }

        private void InstallSignals()
        {
            Container.BindSignal<AdvertiseSignal.OnSuccess>();
            Container.BindSignal<AdvertiseSignal.OnReward>();
            Container.BindSignal<AdvertiseSignal.OnFail>();
            Container.BindSignal<AdvertiseSignal.OnVideoBegin>();
            Container.BindSignal<AdvertiseSignal.OnVideoEnd>();
            Container.BindSignal<AdvertiseSignal.OnNoAdsObtained>();
        }

        private void InstallPlatformSpecific()
        {
            // The AdSdk must already be in a loaded scene when bindings install, since
            // FindObjectOfType searches only loaded, active objects. All three providers share the
            // instance it finds.
            Container.Bind<AdSdk>().FromInstance(FindObjectOfType<AdSdk>()).AsSingle();
            // These are two bindings on the same IAdvertiseProvider contract. Resolving a list
            // yields both providers, while resolving a single IAdvertiseProvider would be
            // ambiguous.
            Container.Bind<IAdvertiseProvider>().To<AdInterstitialProvider>().AsSingle();
            Container.Bind<IAdvertiseProvider>().To<AdVideoProvider>().AsSingle();

            Container.Bind<IBannerProvider>().To<AdBannerProvider>().AsSingle();
        }

        private void UseMock()
        {
            Debug.LogError("Using a mock providers!");
            Container.Bind<INoAdsStatus>().To<MockNoAds>().AsSingle();
            Container.Bind<INoAdsMarket>().To<NoAdsMarketMock>().AsSingle();
            Container.Bind<ICurrencyAmount>().To<MockCurrencyAmount>().AsSingle();
        }

        /// <summary>
        /// Read-only view of INoAdsStatus that exposes only the flag's getter.
        /// </summary>
        private class GetNoAdsStatus : IGetNoAdsStatus
        {
            private readonly INoAdsStatus provider;

            [Inject]
            public GetNoAdsStatus(INoAdsStatus provider)
            {
                this.provider = provider;
            }

            public bool HasNoAds
            {
                get
                {
                    return provider.HasNoAds;
                }
            }
        }

        /// <summary>
        /// Read-only view of ICurrencyAmount that exposes the balance but not Give or Take.
        /// </summary>
        private class GetCurrencyAmount : IGetCurrencyAmount
        {
            private readonly ICurrencyAmount currency;

            public GetCurrencyAmount(ICurrencyAmount currency)
            {
                this.currency = currency;
            }

            public int Currency
            {
                get
                {
                    return currency.Currency;
                }
            }
        }

        [Obsolete]
        private class VolumeSettings : IVolumeSettings
        {
            public float Music
            {
                get
                {
                    return MusicPlayer.MusicVolume;
                }
                set
                {
                    MusicPlayer.MusicVolume = value;
                }
            }

            public float Sound
            {
                get
                {
                    return MusicPlayer.SoundVolume;
                }
                set
                {
                    MusicPlayer.SoundVolume = value;
                }
            }
        }


        [Obsolete]
        private class NoAdsMarketMock : INoAdsMarket, IGetNoAdsStatus
        {
            private readonly AdvertiseSignal.OnNoAdsObtained _onNoAdsObtained;
            private readonly INoAdsStatus _noAdsStatus;

            public NoAdsMarketMock(AdvertiseSignal.OnNoAdsObtained onNoAdsObtained, INoAdsStatus noAdsStatus)
            {
                _noAdsStatus = noAdsStatus;
                _onNoAdsObtained = onNoAdsObtained;
            }

            public bool HasNoAds
            {
                get
                {
                    return _noAdsStatus.HasNoAds;
                }
            }

            public void Buy()
            {
                // Assigned before BuyItem, so StoreEventHandler already holds the no-ads signal
                // when the purchase begins.
                StoreEventHandler.NoAdsObtained = _onNoAdsObtained;
                StoreInventory.BuyItem(GameStoreAssets.NoAds.ID, "no_ads");
            }
        }

        [Obsolete]
        private class MockNoAds : INoAdsStatus, IGetNoAdsStatus
        {
            public bool HasNoAds
            {
                get
                {
                    return Prime31.P31Prefs.getInt("NOADS") == 1;
                }

                set
                {
                    Prime31.P31Prefs.setInt("NOADS", value ? 1 : 0);
                }
            }
        }

        [Obsolete]
        private class MockCurrencyAmount : ICurrencyAmount, IGetCurrencyAmount
        {
            public int Currency
            {
                get
                {
                    return GameStoreAssets.GoldCoins.GetBalance();
                }
            }

            public void Give(int amount)
            {
                GameStoreAssets.GoldCoins.Give(amount, true);
            }

            public void Take(int amount)
            {
                GameStoreAssets.GoldCoins.Take(amount, true);
            }
        }
    }
}
