using UnityEngine;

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

    public interface IAdvertisePreload
    {
        void Preload();
    }

    public interface IBannerProvider
    {
        void Show();
        void Hide();
        Vector2 Size();
    }
}
