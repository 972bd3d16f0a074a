namespace Acme.Rewards
{
    public enum RewardType
    {
        Coins,
        CoinsMedium,
        CoinsLarge
    }

    /// <summary>
    /// Draws the rewards on offer.
    /// </summary>
    public interface IRewardMagic
    {
        Reward[] Trick();
    }

    /// <summary>
    /// Grants a reward.
    /// </summary>
    public interface IRewardUtilizator
    {
        void Utilize(Reward reward);
    }
}
