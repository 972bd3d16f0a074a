/*
 * Routes canvas taps to the active tool, which is flood fill by default or the pipette. Pipette()
 * toggles between the two. Tools with history are recorded before they run, and the record is
 * dropped if the tool fails. Undo takes the last history event and applies its previous value with
 * flood fill.
 */
namespace Torrotro.Coloring.Playing
{
    using Advertise;
    using Tools;
    using UnityEngine;

    public class ColoringEngine
    {
        private readonly FloodFill _flood;
        private readonly History   _history;

        private readonly Pipette _pipette;

        private ITool _currentTool;

        public ColoringEngine(FloodFill floodFill, History history, Pipette pipette)
        {
            this._flood = floodFill;
            this._history = history;
            this._pipette = pipette;
            this._currentTool = this._flood;
        }

        public void Undo()
        {
            // Undo calls _flood.Use directly instead of going through Use, so _history.Use does
            // not record the undo as a new event.
            var ev = this._history.Undo();
            if (ev != null)
            {
                AnalyticsManager.GameClickUndo();
                this._flood.Use(ev.Position, ev.Previous);
            }
        }

        public bool Pipette()
        {
            if (this._currentTool == this._flood)
            {
                this._currentTool = this._pipette;
                AnalyticsManager.GameClickPipette();

                return true;
            }

            this._currentTool = this._flood;
            AnalyticsManager.GameClickPipetteCancel();

            return false;
        }

        public void FloodFill()
        {
            if (this._currentTool == this._flood)
            {
                return;
            }

            this._currentTool = this._flood;
            AnalyticsManager.GameClickPipetteCancel();
        }

        public void Use(Vector2 position)
        {
            // The history entry is written first. If the tool then reports failure, Undo removes
            // that entry, so history keeps only the uses that succeeded.
            if (this._currentTool.HasHistory())
            {
                if (!this._history.Use(position, this._pipette.Get()))
                {
                    return;
                }

                if (!this._currentTool.Use(position, this._pipette.Get()))
                {
                    this._history.Undo();
                }

                return;
            }

            // After a successful pipette use the engine switches back to flood fill, so a pick
            // lasts a single tap.
            if (this._currentTool.Use(position, this._pipette.Get()) && this._currentTool == this._pipette)
            {
                this._currentTool = this._flood;
            }
        }
    }
}
