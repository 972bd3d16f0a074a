namespace Acme.Interfaces
{
    public interface INoAdsMarket
    {
        bool HasNoAds { get; }
        void Buy();
    }
}
