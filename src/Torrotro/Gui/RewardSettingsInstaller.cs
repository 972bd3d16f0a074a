/*
 * Asset-based installer, created from the Coloring menu, that binds its inspector-edited stopwatch
 * settings, daily reward settings, window prefabs, localization data and language groups as
 * instances. The WindowPrefabs bound here is the type that MenuInstaller's windows field asks for.
 */
using UnityEngine;
using Acme.Rewards;
using Acme.Rewards.Controllers;
using Zenject;
using Acme.Localization;

namespace Torrotro.Gui
{
    [CreateAssetMenu(menuName = "Coloring/Daily reward settings", fileName = "DailyRewardSettings")]
    public class RewardSettingsInstaller : ScriptableObjectInstaller<RewardSettingsInstaller>
    {
        public RewardStopwatch.Settings RewardStopwatchSettings;
        public DailyRewardWithRandomChance.Settings DailyReward;
        public WindowPrefabs WindowPrefabs;
        public LocalizationData Localization;
        public LanguageGroups LanguageGroups;

        public override void InstallBindings()
        {
            Container.BindInstance(RewardStopwatchSettings);
            Container.BindInstance(this.DailyReward);
            Container.BindInstance(this.WindowPrefabs);
            Container.BindInstance(Localization);
            Container.BindInstance(LanguageGroups);
        }
    }
}
