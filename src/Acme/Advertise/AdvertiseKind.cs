namespace Acme.Advertise
{
    public enum AdvertiseKind
    {
        Fullscreen,
        Video,
        Periodic,
        Pause,
        Counter,
        Quit
    }
}
