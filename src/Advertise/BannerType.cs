namespace Advertise
{
    public enum BannerType
    {
        Side
    }
}
