/*
 * Reward pairs a kind with a float amount; RandomReward adds an integer chance.
 */
using System;
using UnityEngine;
using Zenject;

namespace Acme.Rewards
{
    [Serializable]
    public class RandomReward : Reward
    {
        public int Chance;
    }

    public class Reward
    {
        public RewardType Kind;
        public float Amount;
    }
}
