/*
 * Registers DailyRewardIconController with the Zenject container under ITickable,
 * System.IDisposable and its own type, each with AsSingle.
 */
using Torrotro.Gui;
using UnityEngine;
using Zenject;

namespace UiSystem
{
    public class WorkAroundInstaller : MonoInstaller
    {
        #region Public Methods
        public override void InstallBindings()
        {
            Container.Bind<ITickable>().To<DailyRewardIconController>().AsSingle();
            Container.Bind<System.IDisposable>().To<DailyRewardIconController>().AsSingle();
            Container.Bind<DailyRewardIconController>().To<DailyRewardIconController>().AsSingle();
        }
        #endregion
    }
}
