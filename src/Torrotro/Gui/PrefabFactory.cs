/*
 * Creates gameplay windows by instantiating prefabs from the Windows settings under the scene's
 * UIRoot. Each public Create method picks one prefab and passes it to AddToRoot. AddToRoot
 * instantiates through the container so the new object's components get their injections, attaches
 * it to the root and returns the requested component.
 */
using System;
using Acme;
using Torrotro.Coloring;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class PrefabFactory
    {
        private readonly UIRoot root;
        private readonly DiContainer container;
        private readonly Windows windows;

        [Inject]
        public PrefabFactory(UIRoot root, DiContainer container, Windows windows)
        {
            this.root = root;
            this.container = container;
            this.windows = windows;
        }

        [Serializable]
        public class Windows
        {
            [Header("Prefabs")]
            public CompleteWindowView GameOverWindowView;
            public ExitGameWindowView ExitGameWindowView;
            public OptionPanelView OptionPanelView;
            public OptionPanelView OptionPanelViewWithoutAds;
            public PaletteView PaletteView;
            public GameObject Test;
        }

        private T AddToRoot<T>(UnityEngine.Object prefab)
        {
            var appWindow = container.InstantiatePrefab(prefab);
            // Unity appends (Clone) to instantiated names; stripping it keeps the object named
            // like its prefab.
            appWindow.name = appWindow.name.Replace("(Clone)", string.Empty);
            var windowTransform = appWindow.transform;
            // Parenting comes first so the following position, rotation and scale resets are
            // relative to the root rather than the world.
            windowTransform.parent = root.transform;
            windowTransform.localPosition = Vector3.zero;
            windowTransform.localRotation = Quaternion.identity;
            windowTransform.localScale = Vector3.one;
            appWindow.layer = root.gameObject.layer;
            // Returns null if the instantiated object has no component of type T.
            return appWindow.GetComponent<T>();
        }

        public CompleteWindowView CreateCompleteWindowView()
        {
            return AddToRoot<CompleteWindowView>(windows.GameOverWindowView);
        }

        public ExitGameWindowView CreateExitGameWindowView()
        {
            return AddToRoot<ExitGameWindowView>(windows.ExitGameWindowView);
        }

        public OptionPanelView CreateOptionPanelView(bool hasAds = true)
        {
            // The default true selects OptionPanelView; false selects OptionPanelViewWithoutAds.
            if (hasAds)
            {
                return AddToRoot<OptionPanelView>(windows.OptionPanelView);
            }
            else
            {
                return AddToRoot<OptionPanelView>(windows.OptionPanelViewWithoutAds);
            }
        }

        public PaletteView CreatePaletteView()
        {
            return AddToRoot<PaletteView>(windows.PaletteView);
        }
    }
}
