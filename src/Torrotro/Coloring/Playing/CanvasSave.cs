/*
 * Saves and restores one collection's canvas coloring. Save reads the palette and per-piece colors
 * from the controller, stores the palette as hex strings and each piece as an index into it, and
 * adds a rendered preview unless autosaving. Load rebuilds the palette from hex, sets each piece's
 * color through the controller, then redraws the canvas. Pieces and Progress pass through to the
 * injected canvas.
 */
namespace Torrotro.Coloring.Playing
{
    using Common;
    using UnityEngine;
    using Utils;
    using Zenject;

    public class CanvasSave
    {
        private readonly CanvasController _controller;
        private bool                     _isDone;
        private readonly Canvas _canvas;
        private readonly CanvasRenderer _renderer;
        private readonly string _collection;

        [Inject]
        public CanvasSave(string collection, Canvas canvas, CanvasController controller, CanvasRenderer renderer)
        {
            this._controller = controller;
            this._renderer = renderer;
            this._canvas = canvas;
            this._collection = collection;
        }

        public string Collection => _collection;

        public string IsDoneKey()
        {
            return this._collection + "_done";
        }

        public void Save(bool autosave = false)
        {
            var save = new SaveData(string.Empty)
                       {
                           identifier = this.Collection
                       };
            var none              = (Color32)Color.white;
            var currentPalette    = this._controller.GetPalette();
            int index, paletteSize = currentPalette.Length;

            // The palette counts as done only when no entry is still white; the first white entry
            // clears the flag and stops the scan.
            this._isDone = true;
            for (index = 0; index < paletteSize; index++)
            {
                if (currentPalette[index].Equals(none))
                {
                    this._isDone = false;

                    break;
                }
            }

            save.palette = new string[paletteSize];
            for (index = 0, paletteSize = currentPalette.Length; index < paletteSize; index++)
            {
                save.palette[index] = currentPalette[index].GetHex();
            }

            var coloring     = this._controller.GetColors();
            int coloringArea = coloring.Length;

            // Each piece is stored as the index of its palette entry; e.g. palette [red, blue] and
            // pieces [blue, red, blue] give [1, 0, 1]. With duplicate palette colors the last
            // match wins, since the inner loop never breaks, and a piece matching no entry keeps
            // index 0.
            save.colors = new int[coloringArea];
            for (var c = 0; c < coloringArea; c++)
            {
                for (var i = 0; i < currentPalette.Length; i++)
                {
                    if (ColorUtils.Equals(coloring[c], currentPalette[i]))
                    {
                        save.colors[c] = i;
                    }
                }
            }

            // The preview render is skipped on autosave, and the flag passed to SaveData.Save is
            // the inverse of autosave.
            if (!autosave)
            {
                save.SetPreview(this._renderer.Render());
            }

            save.Save(autosave == false);
        }

        public void Load()
        {
            if (!SaveData.Saved(this.Collection))
            {
                return;
            }

            SaveData current = SaveData.Load(this.Collection);
            Color[]  palette = new Color[current.palette.Length];

            for (int i = 0, l = current.palette.Length; i < l; i++)
            {
                palette[i] = current.palette[i].FromHex();
            }

            // Stored indices address the palette rebuilt above, so each must be below the saved
            // palette length or the lookup throws.
            for (int i = 0, l = current.colors.Length; i < l; i++)
            {
                this._controller.SetColor(i, palette[current.colors[i]]);
            }

            // Redraw runs once, after every loaded color has been set.
            this._canvas.Redraw();
        }

        public int Pieces => this._canvas.Length;

        public float Progress => this._canvas.Progress;
    }
}
