namespace Acme.Advertise
{
    public interface IAdvertiseProvider
    {
        AdvertiseKind Kind { get; }

        /// <summary>
        /// True when the ad was shown.
        /// </summary>
        bool Show(AdvertiseKind kind);
    }
}
