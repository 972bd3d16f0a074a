/*
 * Manages the coloring screen's option panel. Initialize wires the undo, pipette and color-change
 * signals to the coloring engine and creates the panel according to whether no-ads is owned. When
 * no-ads is not owned, it also subscribes the buy click and the purchase result. The complete
 * button is enabled and listened to only while the progress reward is unclaimed. A successful
 * purchase replaces the panel with the variant built when no-ads is owned. Dispose removes the
 * subscriptions, choosing the conditional ones by reading the same two flags again.
 */
using System;
using Acme.Interfaces;
using Torrotro.Coloring.Playing;
using UnityEngine;
using Zenject;

namespace Torrotro.Gui
{
    public class OptionPanelController : IInitializable, IDisposable
    {
        private OptionPanelView _view;
        private readonly INoAdsMarket _noAdsMarket;
        private readonly PrefabFactory _factory;
        private readonly OptionPanelSignals _optionPanelSignals;
        private readonly ColoringEngine _engine;
        private readonly ProgressReward _progress;

        [Inject]
        public OptionPanelController(INoAdsMarket noAdsMarket,
            OptionPanelSignals optionPanelSignals, PrefabFactory factory,
            ColoringEngine engine, ProgressReward progress)
        {
            _noAdsMarket = noAdsMarket;
            _optionPanelSignals = optionPanelSignals;
            _factory = factory;
            _engine = engine;
            _progress = progress;
        }

        public void Initialize()
        {
            _optionPanelSignals.UndoClick.Listen(UndoClick);
            _optionPanelSignals.PipetteClick.Listen(PipetteClick);

            if (_noAdsMarket.HasNoAds)
            {
                // The factory gets false exactly when no-ads is already owned, and in that case no
                // purchase signals are subscribed.
                _view = _factory.CreateOptionPanelView(false);
            }
            else
            {
                _view = _factory.CreateOptionPanelView(true);
                _optionPanelSignals.NoAdsClick.Listen(NoAdsClick);
                _optionPanelSignals.OnNoAdsObtained.Listen(OnNoAdsObtained);
            }
            _view.Subscribe();

            _optionPanelSignals.ChangeColor.Listen(OnColorChanged);
            if (!_progress.IsRewarded)
            {
                _view.CompleteButtonState(true);
                // Listened to only while the reward is unclaimed; PickedUp disables the button and
                // unsubscribes itself.
                _optionPanelSignals.CompletePickedUp.Listen(PickedUp);
            }
            else
            {
                _view.CompleteButtonState(false);
            }
        }

        public void PickedUp()
        {
            _view.CompleteButtonState(false);
            _optionPanelSignals.CompletePickedUp.Unlisten(PickedUp);
        }

        public void NoAdsClick()
        {
            _noAdsMarket.Buy();
        }

        public void UndoClick()
        {
            _engine.Undo();
        }

        public void OnColorChanged(Color color)
        {
            // The color argument is ignored, and FloodFill runs on each change.
            _engine.FloodFill();
        }

        public void PipetteClick()
        {
            _view.SelectPipette(_engine.Pipette());
        }

        public void OnNoAdsObtained(bool noAds)
        {
            // A false result keeps the current panel and its purchase subscriptions.
            if (!noAds) return;
            _view.Destroy();

            _optionPanelSignals.NoAdsClick.Unlisten(NoAdsClick);
            _optionPanelSignals.OnNoAdsObtained.Unlisten(OnNoAdsObtained);
            // The replacement view has to be subscribed again, as Initialize did for the first
            // one.
            _view = _factory.CreateOptionPanelView(false);
            _view.Subscribe();
        }

        public void Dispose()
        {
            // Both checks read the current state at dispose time, not what Initialize saw;
            // PickedUp and a successful OnNoAdsObtained have already removed their own
            // subscriptions.
            if (!_noAdsMarket.HasNoAds)
            {
                _optionPanelSignals.NoAdsClick.Unlisten(NoAdsClick);
                _optionPanelSignals.OnNoAdsObtained.Unlisten(OnNoAdsObtained);
            }

            if (!_progress.IsRewarded)
            {
                _optionPanelSignals.CompletePickedUp.Unlisten(PickedUp);
            }
            
            _optionPanelSignals.PipetteClick.Unlisten(PipetteClick);
            _optionPanelSignals.UndoClick.Unlisten(UndoClick);
            _optionPanelSignals.ChangeColor.Unlisten(OnColorChanged);
        }
    }
}
