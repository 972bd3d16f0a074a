/*
 * Tracks when the next reward becomes due. The due time is stored through IDataService and
 * measured against an external timestamp from ITimestamp. While that timestamp is valid, delays
 * use it directly. When it is not valid, the code estimates it from the local UTC clock minus a
 * stored offset, which is re-recorded whenever a fetch succeeds. Initialize subscribes to
 * OnTimeFetched before requesting a refresh, so the first fetch result is handled; Dispose
 * unsubscribes.
 */
using System;
using Acme.Cloud.DataService;
using Acme.Common;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace Acme.Rewards.Controllers
{
    public class RewardStopwatch : IInitializable, IDisposable
    {
        private const string TimestampForReward = "acme.Rewards.Timestamp";
        private const string TimestampOffset = "acme.Rewards.TimestampOffset";
        
        private readonly IDataService _dataService;
        private readonly ITimestamp _datetime;
        private readonly CommonSignal.OnTimeFetched _onTimeFetched;

        private readonly Settings _settings;

        [Inject]
        public RewardStopwatch(IDataService dataService, ITimestamp datetime, CommonSignal.OnTimeFetched onTimeFetched, Settings settings)
        {
            _dataService = dataService;
            _datetime = datetime;
            _onTimeFetched = onTimeFetched;
            _settings = settings;
        }

        private static long LocalTime
        {
            get
            {
                return TimeUtil.GetUtcSeconds();
            }
        }

        public bool IsDone
        {
            get
            {
                return Delay == 0;
            }
        }

        public void Initialize()
        {
            _onTimeFetched.Listen(OnTimeFetched);
            _datetime.Refresh();
        }
        
        public void Dispose()
        {
            _onTimeFetched.Unlisten(OnTimeFetched);
        }
        
        public long Delay
        {
            get
            {
                if (_datetime.IsValid)
                {
                    // Online path. For example, a due time of 1000 and a timestamp of 900 give
                    // 100; past due times clamp to 0, which makes IsDone true.
                    return Max(0, RewardTimestamp() - _datetime.Timestamp);
                }
                // Offline path: the timestamp is estimated as LocalTime minus the stored offset.
                // For example, LocalTime 5000 with offset 4100 estimates 900, and a due time of
                // 1000 gives 100.
                var result = Max(0, RewardTimestamp() - (LocalTime - _dataService.GetLong(TimestampOffset)));
                if (result < 5)
                {
                    // Offline results under 5, including 0, return -1, so IsDone (Delay == 0)
                    // stays false until a valid timestamp is available.
                    return -1;
                }
                return result;
            }
        }

        /// <summary>
        /// On first use no due time is stored, so one is scheduled FirstRewardDelay ahead. Reset
        /// writes it only if the timestamp is valid. The value returned here is computed from the
        /// timestamp, or from LocalTime when the timestamp is -1.
        /// </summary>
        private long RewardTimestamp()
        {
            if (_dataService.Has(TimestampForReward))
            {
                return _dataService.GetLong(TimestampForReward);
            }
            Reset(_settings.FirstRewardDelay);
            if (_datetime.Timestamp == -1)
            {
                return LocalTime + _settings.FirstRewardDelay;
            }
            return _datetime.Timestamp + _settings.FirstRewardDelay;
        }

        /// <summary>
        /// A delay of -1 means use RewardDelay. The due time and the clock offset are written only
        /// with a valid timestamp. A refresh is requested in every case.
        /// </summary>
        public void Reset(long delay = -1)
        {
            if (_datetime.IsValid)
            {
                if (delay == -1)
                {
                    delay = _settings.RewardDelay;
                }
                _dataService.SetLong(TimestampForReward, _datetime.Timestamp + delay);
                _dataService.SetLong(TimestampOffset, LocalTime - _datetime.Timestamp);
            }
            _datetime.Refresh();
        }

        private static long Max(long a, long b)
        {
            return a <= b ? b : a;
        }

        private void OnTimeFetched(bool isValid, long timestamp)
        {
            if (isValid)
            {
                // Each successful fetch re-records the gap between the local clock and the fetched
                // time for the offline estimate.
                _dataService.SetLong(TimestampOffset, LocalTime - _datetime.Timestamp);
            }
            else
            {
                // A failed fetch schedules another refresh after DelayToRefreshTimestampIfFail.
                _datetime.Refresh(_settings.DelayToRefreshTimestampIfFail);
            }
        }
        
        [Serializable]
        public class Settings
        {
            [FormerlySerializedAs("delayToRefreshTimestampIfFail")]
            public float DelayToRefreshTimestampIfFail = 5;
            
            [FormerlySerializedAs("firstRewardDelay")]
            public long FirstRewardDelay = 4 * 60 * 60; 
            
            [FormerlySerializedAs("rewardDelay")]
            public long RewardDelay = 24 * 60 * 60;
        }
    }
}
