/*
 * Declares the advertising signals as typed Zenject signal classes. Success, fail, video begin and
 * video end carry the provider and the ad kind, reward carries only the kind, and no-ads obtained
 * carries a status flag that BannerController acts on only when it is true.
 */
using UnityEngine;
using Zenject;

namespace Acme.Advertise.Signals
{
    public static class AdvertiseSignal
    {
        public class OnSuccess : Signal<OnSuccess, IAdvertiseProvider, AdvertiseKind>
        {
        }
            
        public class OnReward : Signal<OnReward, AdvertiseKind>
        {
        }
            
        public class OnFail : Signal<OnFail, IAdvertiseProvider, AdvertiseKind>
        {
        }
            
        public class OnVideoBegin : Signal<OnVideoBegin, IAdvertiseProvider, AdvertiseKind>
        {
        }
            
        public class OnVideoEnd : Signal<OnVideoEnd, IAdvertiseProvider, AdvertiseKind>
        {
        }
        
        public class OnNoAdsObtained : Signal<OnNoAdsObtained, bool>
        {
        }
    }
}
