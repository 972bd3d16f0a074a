/*
 * Asset-based installer, created from the Coloring menu, that binds its inspector-edited window
 * prefabs and completion reward settings as instances, so PrefabFactory and ProgressReward receive
 * them through their constructors.
 */
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    [CreateAssetMenu(menuName = "Coloring/Game play settings", fileName = "GamePlaySettings")]
    public class GamePlaySettingsInstaller : ScriptableObjectInstaller<GamePlaySettingsInstaller>
    {
        public PrefabFactory.Windows Windows;
        public ProgressReward.Settings Complete;

        public override void InstallBindings()
        {
            Container.BindInstance(Windows);
            Container.BindInstance(Complete);
        }
    }
}
