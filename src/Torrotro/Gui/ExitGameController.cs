/*
 * Handles the in-game exit confirmation. The Click signal creates the exit window view, Cancel
 * closes it, and Accept finds the scene's GameControls and returns to the menu. Subscriptions are
 * made in Initialize and removed in Dispose.
 */
using System;
using Torrotro.Coloring.Ui.Helpers;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class ExitGameController : IInitializable, IDisposable
    {
        private ExitGameWindowView _view;
        private readonly ExitGameSignals _signals;
        private readonly PrefabFactory _factory;

        [Inject]
        public ExitGameController(ExitGameSignals exitGameSignals, PrefabFactory factory)
        {
            _signals = exitGameSignals;
            _factory = factory;
        }

        public void Initialize()
        {
            _signals.Click.Listen(Open);
            _signals.Accept.Listen(Exit);
            _signals.Cancel.Listen(Close);
        }

        public void Dispose()
        {
            _signals.Click.Unlisten(Open);
            _signals.Accept.Unlisten(Exit);
            _signals.Cancel.Unlisten(Close);
        }

        public void Open()
        {
            _view = _factory.CreateExitGameWindowView();
        }

        public void Close()
        {
            _view.Close();
        }

        public void Exit()
        {
            // GameControls is looked up in the loaded scene at the moment of acceptance; no
            // reference to it is kept.
            UnityEngine.Object.FindObjectOfType<GameControls>().GoToMenu();
        }
    }
}
