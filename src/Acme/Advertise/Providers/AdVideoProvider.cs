/*
 * Rewarded video provider on the shared AdSdk: Show plays a video and schedules a new preload, and
 * the SDK's finish callback fires OnReward with this provider's Kind. The constructor assigns that
 * callback, replacing whatever the SDK held, so the last constructed provider receives finishes.
 */
using Acme.Advertise.Ad;
using Acme.Advertise.Ad.Enums;
using Acme.Advertise.Signals;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Acme.Advertise.Providers
{
public class AdVideoProvider : IAdvertiseProvider, IAdvertisePreload
        {
            private readonly AdvertiseSignal.OnReward onReward;
   
            private readonly AdSdk sdk;
   
            private readonly Settings settings;
   
            [Inject]
            public AdVideoProvider(AdSdk sdk, AdvertiseSignal.OnReward onReward, Settings settings)
            {
                Kind = settings.Kind;
                this.sdk = sdk;
                this.onReward = onReward;
                this.settings = settings;
                sdk.OnVideoFinishedCallback = OnComplete;
            }
   
            public AdvertiseKind Kind { get; private set; }
   
            public void OnComplete()
            {
                onReward.Fire(Kind);
            }
   
            public bool Show(AdvertiseKind kind)
            {
                // Readiness is read before ShowVideo, which may change the state. The video call
                // still goes ahead when the ad is not ready, but the caller gets false.
                var wasReady = sdk.videoState == AdState.Ready;
                D.Log("SDKProxy Show video", kind, sdk.videoState, "Equals?:", sdk.videoState == AdState.Ready, "Ready:", AdState.Ready);
                sdk.ShowVideo();
                // Preloads the next video 5 seconds after this show.
                DOVirtual.DelayedCall(5f, Preload);
                return wasReady;
            }
   
            public void Preload()
            {
                sdk.PreloadVideo();
            }
   
            [System.Serializable]
            public class Settings
            {
                public AdvertiseKind Kind = AdvertiseKind.Video;
            }
        }
}
