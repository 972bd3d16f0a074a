namespace Acme
{
    /// <summary>
    /// Only the Currency getter of ICurrencyAmount, without Give or Take.
    /// </summary>
    public interface IGetCurrencyAmount
    {
        int Currency { get; }
    }

    public interface ICurrencyAmount
    {
        int Currency { get; }
        void Give(int amount);
        void Take(int amount);
    }

    /// <summary>
    /// Only the HasNoAds getter of INoAdsStatus, without the setter.
    /// </summary>
    public interface IGetNoAdsStatus
    {
        bool HasNoAds { get; }
    }

    public interface INoAdsStatus
    {
        bool HasNoAds { get; set; }
    }

    public interface IVolumeSettings
    {
        float Music { get; set; }
        float Sound { get; set; }
    }

    /// <summary>
    /// A time in seconds; IsValid once it was fetched.
    /// </summary>
    public interface ITimestamp
    {
        bool IsValid { get; }
        long Timestamp { get; }
        void Refresh();
        void Refresh(float delay);
    }

    public interface ILabel
    {
        string Text { set; }
    }
}
