/*
 * Serializable holder for an array of random rewards, editable in the Unity inspector.
 */
using System;
using Acme.Gui;
using Acme.Rewards;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    [Serializable]
    public class DailyReward
    {
        public RandomReward[] rewards;
    }
}
