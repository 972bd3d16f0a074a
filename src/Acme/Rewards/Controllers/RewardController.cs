/*
 * Thin facade for the reward flow. The remaining delay and done state come from RewardStopwatch,
 * GetRewards asks IRewardMagic for candidates, and Utilize hands one reward to IRewardUtilizator.
 */
using Zenject;

namespace Acme.Rewards.Controllers
{
    public class RewardController
    {
        
        private readonly RewardStopwatch _stopwatch;
        private readonly IRewardUtilizator _utilizator;
        private readonly IRewardMagic _magic;
        
        [Inject]
        public RewardController(RewardStopwatch stopwatch, IRewardUtilizator utilizator, IRewardMagic magic)
        {
            _stopwatch = stopwatch;
            _utilizator = utilizator;
            _magic = magic;
        }

        public long Delay
        {
            get { return _stopwatch.Delay; }
        }

        public bool IsDone
        {
            get { return _stopwatch.IsDone; }
        }

        public Reward[] GetRewards()
        {
            return _magic.Trick();
        }

        /// <summary>
        /// The stopwatch is reset after the reward is applied, so the next wait starts from the
        /// regular reward delay.
        /// </summary>
        public void Utilize(Reward reward)
        {
            _utilizator.Utilize(reward);
            _stopwatch.Reset();
        }
    }
}
