/*
 * Dispatches ad requests to one provider per AdvertiseKind, built from the injected provider list.
 * Show and Preload do nothing and return false when the no-ads status is set, while Paid and
 * PaidPreload ignore that status. Showing shares one timer: a show happens only once the timer has
 * finished, and each show resets it.
 */
using Acme.Advertise;
using Analytics;
using DLC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Acme.Advertise
{
    public class AdvertiseController
    {
        public readonly Signals.AdvertiseSignal.OnReward      OnReward;

        /// <summary>
        /// One cooldown shared by every kind: Present shows only once it has finished, and resets
        /// it on each show.
        /// </summary>
        [SerializeField] private Utils.Waitter   timer    = new Utils.Waitter(5);
        private                  float                   _previous;

        private readonly IGetNoAdsStatus                              _vipStatus;
        private readonly Dictionary<AdvertiseKind, IAdvertiseProvider> _providers = new Dictionary<AdvertiseKind, IAdvertiseProvider>();

        [Inject]
        public AdvertiseController (IGetNoAdsStatus vipStatus, List<IAdvertiseProvider> listOfProviders, Signals.AdvertiseSignal.OnReward onReward)
        {
            _vipStatus = vipStatus;
            OnReward   = onReward;

            Register(listOfProviders);
        }

        private void Register(IList<IAdvertiseProvider> listOfProviders)
        {
            var count = listOfProviders.Count;

            for (var i = 0; i < count; i++)
            {
                var provider = listOfProviders[i];
                // A repeated Kind fails this assertion; if execution continues past it, the
                // assignment below keeps the later provider.
                ModestTree.Assert.That(!_providers.ContainsKey(provider.Kind),
                            "Provider type collision! A \"" + provider.Kind + "\" type is already registered. ");

                _providers[provider.Kind] = provider;
            }
        }

        /// <summary>
        /// Keys by the given kind rather than provider.Kind, and a duplicate always throws.
        /// </summary>
        [Obsolete] public void Register (IAdvertiseProvider provider, AdvertiseKind kind)
        {
            if (_providers.ContainsKey(kind))
            {
                throw new Exception("Provider type collision! A \"" + kind + "\" type is already registered.");
            }

            _providers[kind] = provider;
        }

        public bool Show(AdvertiseKind kind)
        {
            // With no-ads set, Present is never called, so the cooldown is not consumed.
            return !_vipStatus.HasNoAds && Present(kind);
        }

        public bool Paid(AdvertiseKind kind)
        {
            // Forcing the timer finished means a paid show is never blocked by the cooldown.
            timer.Finish();
            return Present(kind);
        }

        private bool Present(AdvertiseKind kind)
        {
            // On cooldown this returns false before any lookup, so even an unregistered kind only
            // throws once the timer has finished.
            if (timer.Finished())
            {
                timer.Reset();

                if (!_providers.ContainsKey(kind))
                    throw new Exception("No provider for \"" + kind + "\" type.");

                return _providers[kind].Show(kind);
            }

            return false;
        }

        public bool Preload(AdvertiseKind kind)
        {
            return !_vipStatus.HasNoAds && PaidPreload(kind);
        }

        public bool PaidPreload(AdvertiseKind kind)
        {
            if (!_providers.ContainsKey(kind))
                throw new Exception("No provider for \"" + kind + "\" type.");

            var provider = _providers[kind];

            if (provider is IAdvertisePreload)
            {
                (provider as IAdvertisePreload).Preload();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
