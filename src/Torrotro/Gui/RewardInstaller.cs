/*
 * Wires the daily reward system: a data service, an internet timestamp ticked each frame and its
 * parser, a reward stopwatch with initialize and dispose hooks, the chance-based daily reward, the
 * utilizator that pays rewards out, the reward controller, and a factory for daily reward windows.
 * Signals for icon clicks and fetched time are bound first.
 */
using System;
using Acme;
using Acme.Cloud.DataService;
using Acme.Common;
using Acme.Rewards;
using Acme.Rewards.Controllers;
using PuzzleGame.Game.UI;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class RewardInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            InstallSignals();
            InstallHelpers();
            InstallManagers();
        }

        private void InstallHelpers()
        {
            Container.Bind<AsyncProcessor>().To<AsyncProcessor>().AsSingle();
            Container.Bind<IDataService>().To<MockDataService>().AsSingle();
        }

        private void InstallManagers()
        {
            // This address string is supplied only to InternetTimestamp, so other string
            // dependencies are unaffected.
            Container.Bind<string>().FromInstance("http://games.example/t/info.txt").WhenInjectedInto<InternetTimestamp>();
            Container.Bind<ITimestampParser>().To<LongTimeParser>().AsSingle();
            Container.Bind<ITickable>().To<InternetTimestamp>().AsSingle();
            Container.Bind<ITimestamp>().To<InternetTimestamp>().AsSingle();
            Container.Bind<IInitializable>().To<RewardStopwatch>().AsSingle();            
            Container.Bind<IDisposable>().To<RewardStopwatch>().AsSingle();
            Container.Bind<RewardStopwatch>().AsSingle();
            Container.Bind<IRewardUtilizator>().To<RewardUtilizator>().AsSingle();
            Container.Bind<IRewardMagic>().To<DailyRewardWithRandomChance>().AsSingle();
            Container.BindAllInterfacesAndSelf<RewardController>().AsSingle();
            // Unscoped, so each UIRoot injection asks GuiManager again.
            Container.Bind<UIRoot>().FromMethod(GetUIRoot);
            // Lets code create DailyRewardWindowController instances on demand through its Factory
            // rather than having one injected.
            Container.BindFactory<DailyRewardWindowController, DailyRewardWindowController.Factory>();
        }

        [Obsolete]
        private UIRoot GetUIRoot(InjectContext context)
        {
            return GuiManager.GetUiRoot();
        }

        private void InstallSignals()
        {
            Container.BindSignal<RewardSignal.OnIconClick>();
            Container.BindSignal<CommonSignal.OnTimeFetched>();
        }
    }
}
