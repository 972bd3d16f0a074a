/*
 * Drives the daily reward icon's countdown. Tick accumulates frame time and acts once per
 * interval. While the cached delay is positive, it shows the delay and counts it down by one. At
 * zero, it asks the RewardController for a fresh delay and shows either a waiting text or the
 * localized open label. A negative delay is shown as a no-connection error and refetched every
 * five seconds. A click opens the daily reward window only when the countdown is over and the
 * controller is done; otherwise it only reloads the delay.
 */
using System;
using Acme.Advertise;
using Acme.Rewards;
using Acme.Rewards.Controllers;
using Acme.Utils;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class DailyRewardIconController : IDisposable, ITickable
    {
        private const string Open = "dailyReward.Icon.Open";
        private const string NoConnection = "dailyReward.Icon.NoConnection";
        private const string Wait = "...";
        /// <summary>
        /// Seconds between Tick actions: 1 while counting down, 0.5 once the reward is ready, and 5
        /// after a connection error.
        /// </summary>
        private float _tick = 1f;
        private float _timer;
        private long _delay;
        private readonly DailyRewardIconView _view;
        private readonly RewardController _controller;
        private readonly RewardSignal.OnIconClick _onIconClick;

        [Inject]
        public DailyRewardIconController(RewardSignal.OnIconClick onIconClick, RewardController controller, WindowPrefabs windowPrefabs)
        {
            _controller = controller;
            _onIconClick = onIconClick;
            // Caps the starting countdown at one day, 86400 seconds, even if the controller
            // reports more.
            _delay = LongUtils.Min(controller.Delay, 86400);
            _view = UnityEngine.Object.Instantiate(windowPrefabs.DailyRewardIconView);
        }

        public void Initialize(Transform parent)
        {
            // Removing the listener first means a repeated Initialize still leaves a single Click
            // subscription.
            _onIconClick.Unlisten(Click);
            _onIconClick.Listen(Click);
            _view.SetParent(parent);
            _view.Listen(_onIconClick);
        }

        public void Dispose()
        {
            _onIconClick.Unlisten(Click);
        }

        public void Tick()
        {
            _timer += Time.deltaTime;
            // Subtracting keeps the leftover time: with a 1 s interval and 1.2 s accumulated, 0.2
            // s carries into the next interval. Exactly 1.0 s still waits, because the comparison
            // is <=.
            if (_timer <= _tick) return;
            _timer -= _tick;
            if (_delay > 0)
            {
                _view.Refresh(_delay);
                // The value is shown before it is decremented, so a delay of 3 displays 3, 2 and
                // 1, and the zero case runs on the following interval.
                _delay--;
                _tick = 1f;
            }
            else switch (_delay)
            {
                case 0:
                    // A nonzero answer shows the waiting text and is handled on the next interval:
                    // a positive delay starts counting, a negative one reaches the error branch.
                    _delay = _controller.Delay;
                    if (_delay != 0)
                    {
                        _view.Error(Wait);
                    }
                    else
                    {
                        _view.Done(SmartLocalization.LanguageManager.Instance.GetTextValue(Open));
                        _tick = .5f;
                    }
                    break;
                // Only negative delays reach this branch.
                default:
                    _view.Error(SmartLocalization.LanguageManager.Instance.GetTextValue(NoConnection));
                    _delay = _controller.Delay;
                    _tick = 5;
                    break;
            }
        }

        private void RefreshTimer()
        {
            if (_delay <= 0 && _controller.IsDone) return;
            _delay = _controller.Delay;
        }

        private void Click()
        {
            // A click before the countdown ends, or before the controller is done, only refreshes
            // the delay.
            if (_delay > 0 || !_controller.IsDone)
            {
                _delay = _controller.Delay;
            }
            else
            {
                UiSystem.NavigationController.PushPopUpStatic
		            (WorkAround.Instance.DailyRewardWindowController.Create());
                // Stops the icon from forwarding further clicks once the window has been pushed.
                _view.Unlisten();
            }
        }
    }
}
