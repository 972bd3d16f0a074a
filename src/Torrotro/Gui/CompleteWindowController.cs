/*
 * Runs the level-complete reward window. The Open signal creates the view, refreshes and shows the
 * progress reward, and subscribes to the pick-up, cancel and video button signals for as long as
 * that window is open. While the view's animation is still running, each button calls Force on the
 * view and does nothing else. After the animation, pick-up grants an unclaimed reward, a paid
 * video attaches a listener that doubles the reward once, and closing removes every button and
 * advertising subscription. Analytics events are sent on open, gain and doubling.
 */
using System;
using Acme.Advertise;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class CompleteWindowController : IInitializable, IDisposable
    {
        /// <summary>
        /// Replaced on each Open; the button handlers always act on the most recently created view.
        /// </summary>
        private CompleteWindowView view;
        private readonly CompleteWindowSignals signals;
        private readonly PrefabFactory factory;
        private readonly ProgressReward progress;
        private readonly AdvertiseController advertise;

        [Inject]
        public CompleteWindowController(CompleteWindowSignals signals, PrefabFactory factory, ProgressReward progress, AdvertiseController advertise)
        {
            this.signals = signals;
            this.factory = factory;
            this.progress = progress;
            this.advertise = advertise;
        }

        public void Initialize()
        {
            signals.Open.Listen(Open);
        }

        public void Dispose()
        {
            signals.Open.Unlisten(Open);
        }

        public void Open()
        {
            Advertise.AnalyticsManager.Send("complete_opened");
            progress.Refresh();

            view = factory.CreateCompleteWindowView();

            signals.PickUpClick.Listen(PickUp);
            signals.CancelClick.Listen(Cancel);
            signals.VideoClick.Listen(Video);

            view.Show(progress);
            view.Subscribe();
        }

        public void PickUp()
        {
            if (!view.IsAnimationDone)
            {
                view.Force();
            }
            else
            {
                // Pays out only once and only when there is a reward to pay; either way the window
                // then closes through Cancel, which passes its own animation check here because
                // the animation is done.
                if (!progress.IsRewarded && progress.Reward > 0)
                {
                    Advertise.AnalyticsManager.Send("complete_gained");

                    // Progress is bucketed to tens: for a Progress of 0.47, RoundToInt(4.7) is 5,
                    // times 10 gives 50, and the event sent is complete_gained_50.
                    var rounded = Mathf.RoundToInt(progress.Progress * 10f) * 10;

                    Advertise.AnalyticsManager.Send("complete_gained_" + rounded);

                    progress.Gain();
                    signals.PickedUp.Fire();
                }
                Cancel();
            }
        }

        public void OnVideoReward(AdvertiseKind kind)
        {
            progress.Doubled = true;
            view.Doubled();
            Advertise.AnalyticsManager.Send("complete_doubled");

            // The handler removes itself, so each paid video doubles the reward only once.
            advertise.OnReward.Unlisten(OnVideoReward);
        }

        public void Video()
        {
            if (!view.IsAnimationDone)
            {
                view.Force();
            }
            else
            {
                // The reward listener is attached only when Paid returns true, but the video
                // button is hidden in both cases.
                if (advertise.Paid(AdvertiseKind.Video))
                {
                    advertise.OnReward.Listen(OnVideoReward);
                }
                view.HideVideo();
            }
        }

        public void Cancel()
        {
            if (!view.IsAnimationDone)
            {
                view.Force();
            }
            else
            {
                view.Close();

                signals.PickUpClick.Unlisten(PickUp);
                signals.CancelClick.Unlisten(Cancel);
                signals.VideoClick.Unlisten(Video);
                // Also drops a pending video reward listener, so OnVideoReward can no longer reach
                // the closed view through this signal.
                advertise.OnReward.Unlisten(OnVideoReward);
            }
        }
    }
}
