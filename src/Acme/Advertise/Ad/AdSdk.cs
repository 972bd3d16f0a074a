// Stand-in for the ad service's SDK (the game's own ad bridge): nothing is shown; each call is
// printed, and a shown rewarded video finishes at once (on the next frame).
using System;
using Acme.Advertise.Ad.Enums;
using UnityEngine;

namespace Acme.Advertise.Ad
{
    public class AdSdk : MonoBehaviour
    {
        private const int BannerWidth = 160;

        public AdState videoState = AdState.NotReady;
        public Action OnVideoFinishedCallback;
        private bool _banner;
        private bool _videoShown;

        public void PreloadFullscreen()
        {
            Print("interstitial preloaded");
        }

        public void ShowFullscreen()
        {
            Print("interstitial shown");
        }

        public void PreloadVideo()
        {
            videoState = AdState.Ready;
            Print("rewarded video preloaded");
        }

        public void ShowVideo()
        {
            Print("rewarded video shown");
            videoState = AdState.NotReady;
            _videoShown = true;
        }

        /// <summary>
        /// A shown video finishes on the next frame, as the service answers after the call.
        /// </summary>
        private void Update()
        {
            if (!_videoShown) return;
            _videoShown = false;
            Print("rewarded video finished");
            if (OnVideoFinishedCallback != null)
                OnVideoFinishedCallback();
        }

        public void CreateBanner()
        {
            _banner = true;
            Print("banner created");
        }

        public void DestroyBanner()
        {
            _banner = false;
            Print("banner destroyed");
        }

        public void SetBannerVisible(bool visible)
        {
            _banner = visible;
            Print(visible ? "banner shown" : "banner hidden");
        }

        public int GetBannerSize()
        {
            return _banner ? BannerWidth : 0;
        }

        public void SendEvent(string name)
        {
            Print("event " + name);
        }

        private static void Print(string line)
        {
            Console.Out.WriteLine("[ad] " + line);
        }
    }
}

namespace Acme.Advertise.Ad.Enums
{
    public enum AdState
    {
        NotReady,
        Ready
    }
}
