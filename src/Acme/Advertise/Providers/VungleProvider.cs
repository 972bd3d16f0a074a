/*
 * Rewarded video provider on the Vungle SDK. Initialize starts the SDK with the per-platform app
 * IDs from Settings and subscribes to its finish event. Show plays an incentivized ad in the
 * configured orientation when one is available and fires OnVideoBegin. When a play finishes,
 * OnVideoEnd and then OnReward fire with the Kind from Settings.
 */
using System.Collections.Generic;
using System;
using Acme.Advertise.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Advertise.Providers
{
public class VungleProvider : IAdvertiseProvider, IInitializable
        {
            private AdvertiseSignal.OnReward onReward;

            private AdvertiseSignal.OnVideoEnd onVideoEnd;
   
            private AdvertiseSignal.OnVideoBegin onVideoBegin;
   
            private Settings settings;

            [Inject]
            public VungleProvider(Settings settings, AdvertiseSignal.OnReward onReward, AdvertiseSignal.OnVideoBegin onVideoBegin, AdvertiseSignal.OnVideoEnd onVideoEnd)
            {
                this.settings = settings;
                Kind = settings.Kind;
                this.onReward = onReward;
                this.onVideoEnd = onVideoEnd;
                this.onVideoBegin = onVideoBegin;
            }
   
            public AdvertiseKind Kind { get; private set; }
   
            public void Initialize()
            {
                Vungle.init(settings.Android, settings.iOS, settings.Windows);
                Vungle.onAdFinishedEvent += OnFinished;
            }
   
            /// <summary>
            /// The result is always false. Callers learn that a play started from OnVideoBegin, and
            /// that it ended from OnVideoEnd and OnReward. When no ad is available, no signal
            /// fires.
            /// </summary>
            public bool Show(AdvertiseKind kind)
            {
                if (Vungle.isAdvertAvailable())
                {
                    var options = new Dictionary<string, object>();
                    options["incentivized"] = true;
                    options["orientation"] = settings.Orientation;
                    Vungle.playAdWithOptions(options);
                    onVideoBegin.Fire(this, kind);
                }
                return false;
            }
   
            private void OnFinished(AdFinishedEventArgs args)
            {
                // Uses settings.Kind rather than the kind passed to Show, so these signals carry
                // the provider's configured kind. OnVideoEnd fires before OnReward.
                onVideoEnd.Fire(this, settings.Kind);
                onReward.Fire(settings.Kind);
            }
   
            void OnApplicationPause(bool pauseStatus)
            {
                if (pauseStatus)
                {
                    Vungle.onPause();
                }
                else
                {
                    Vungle.onResume();
                }
            }
   
            #region SETTINGS
            [Serializable]
            public class Settings
            {
                public AdvertiseKind Kind;
                public VungleAdOrientation Orientation;
                public string Android;
                public string iOS;
                public string Windows;
            }
            #endregion
        }
}
