/*
 * Works out the coin reward for the current picture from the saved piece count and progress, and
 * pays it into the wallet. Refresh must run before Reward or Maximum are read, since both stay
 * zero until it sets them. Gain then records the reward per collection and gives the coins.
 */
using System;
using Acme;
using Acme.Cloud.DataService;
using Torrotro.Coloring.Playing;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class ProgressReward
    {
        private readonly CanvasSave _save;
        private readonly IDataService _dataService;
        private readonly Settings _settings;
        private readonly ICurrencyAmount _wallet;

        [Inject]
        public ProgressReward(CanvasSave save, IDataService dataService, Settings settings, ICurrencyAmount wallet)
        {
            _save = save;
            _dataService = dataService;
            _settings = settings;
            _wallet = wallet;
        }

        public void Refresh()
        {
            var piece = _save.Pieces;
            // Cutoffs must be sorted by ascending Pieces; the loop keeps the reward of the last
            // cutoff the count strictly exceeds. With cutoffs (10 pieces, 50), (20, 100), (40,
            // 200) and 25 pieces, it passes 10 and 20 and stops at 40, giving 100. At 10 pieces or
            // fewer the first reward is used, and an empty array throws here.
            var reward = _settings.Cutoffs[0].Reward;

            for (int i = 0, max = _settings.Cutoffs.Length; i < max; i++)
            {
                if (piece > _settings.Cutoffs[i].Pieces)
                {
                    reward = _settings.Cutoffs[i].Reward;
                }
                else
                {
                    break;
                }
            }
            
            Maximum = reward;

            Reward = CurvedReward(Progress);
        }

        public float Progress
        {
            get { return _save.Progress; }
        }

        public int Reward { get; private set; }
        public int Maximum { get; private set; }

        [Serializable]
        public class Settings
        {
            public AnimationCurve Multiplier;
            public Cutoff[] Cutoffs;

            [Serializable]
            public class Cutoff
            {
                public int Reward;
                public int Pieces;
            }
        }

        public int CurvedReward(float percent)
        {
            // Scales Maximum by the curve's value at percent and rounds down, so a curve value of
            // 0.75 with Maximum 100 gives 75.
            return Mathf.FloorToInt(_settings.Multiplier.Evaluate(percent)*Maximum);
        }

        public bool IsRewarded
        {
            // The flag is kept per collection under a key built from the collection name.
            get { return _dataService.GetBool("rewarded." + _save.Collection); }
            set { _dataService.SetBool("rewarded." + _save.Collection, value); }
        }

        public bool Doubled;

        public void Gain()
        {
            IsRewarded = true;

            // Doubled pays twice the curved reward, for example 150 instead of 75.
            _wallet.Give(!Doubled ? Reward : Reward*2);
        }

        [Obsolete] 
        public static void PeglegedClearIsRewarded(string collection)
        {
            PlayerPrefs.DeleteKey("rewarded." + collection);
        }
    }
}
