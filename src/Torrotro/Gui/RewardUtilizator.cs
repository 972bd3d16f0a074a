/*
 * Pays a granted reward into the player's currency after logging its kind and amount.
 */
using Acme;
using Acme.Rewards;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class RewardUtilizator : IRewardUtilizator
    {
        private readonly ICurrencyAmount currency;

        [Inject]
        public RewardUtilizator(ICurrencyAmount currency)
        {
            this.currency = currency;
        }

        public void Utilize(Reward reward)
        {
            Debug.Log("Reward " + reward.Kind + " amount: " + reward.Amount);

            // All three coin sizes credit the wallet with the amount cast to int. Any other kind
            // throws, so a new RewardType needs a case here before this method accepts it.
            switch (reward.Kind)
            {
                case RewardType.Coins:
                case RewardType.CoinsMedium:
                case RewardType.CoinsLarge:
                    currency.Give((int)reward.Amount);
                    break;
                default:
                    throw new System.Exception("Unknown type of reward \"" + reward.Kind + "\"");
            }
        }
    }
}
