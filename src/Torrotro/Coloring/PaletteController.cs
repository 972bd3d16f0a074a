/*
 * Keeps the current pencil and tone indices and turns them into a color. Pencil clicks, tone
 * clicks and pipette picks update the indices; Refresh then asks the view to highlight that pair
 * and fires ChangeColor with the color it returns. Listeners are attached in Initialize and
 * detached in Dispose.
 */
using System;
using DG.Tweening;
using Torrotro.Gui;
using static Torrotro.Gui.GameSignal;
using UnityEngine;
using Zenject;

namespace Torrotro.Coloring
{
	public class PaletteController : IInitializable, IDisposable
	{
		private readonly PaletteView         _view;
		private readonly ClickOnPencil       _clickOnPencil;
		private readonly ClickOnTone         _clickOnTone;
		private readonly ChangeColor         _changeColor;
		private readonly Pipette             _pipette;
		private readonly ColorTones          _colorTones;
		/// <summary>
		/// Both start at 6, the same pair PaletteView selects in its own Start.
		/// </summary>
		private          int                _currentPencil = 6;
		private          int                _currentTone   = 6;

		[Inject]
		public PaletteController(PrefabFactory factory, ClickOnPencil clickOnPencil, ClickOnTone clickOnTone, ChangeColor changeColor, Pipette pipette, ColorTones colorTones)
		{
			_view         = factory.CreatePaletteView();
			_clickOnPencil = clickOnPencil;
			_clickOnTone  = clickOnTone;
			_changeColor  = changeColor;
			_pipette      = pipette;
			_colorTones    = colorTones;
			// Deferred rather than called directly, because the view's Select reads arrays that
			// PaletteView fills in its Start.
			DOVirtual.DelayedCall(0.02f, Refresh);
		}

		public void Initialize()
		{
			_clickOnPencil.Listen(OnPencil);
			_clickOnTone.Listen(OnTone);
			_pipette.Listen(OnPipette);
		}

		public void Dispose()
		{
			_clickOnPencil.Unlisten(OnPencil);
			_clickOnTone.Unlisten(OnTone);
			_pipette.Unlisten(OnPipette);
		}

		private void OnPencil(int pencil)
		{
			_currentPencil = pencil;
			Refresh();
		}

		private void OnTone(int tone)
		{
			_currentTone = tone;
			Refresh();
		}

		private void Refresh()
		{
			_changeColor.Fire(_view.Select(_currentPencil, _currentTone));
		}

		private void OnPipette(Color color)
		{
			// Scans pencils in order, then tones, and takes the first exact color match; a color
			// found in no tone set leaves the selection and the current color unchanged.
			for (int i = 0, count = _colorTones.Tones.Length; i < count; i++)
			{
				for (int j = 0; j < _colorTones.Tones[i].Colors.Length; j++)
				{
					if (Utils.ColorUtils.Equals(color, _colorTones.Tones[i].Colors[j]))
					{
						_currentPencil = i;
						_currentTone   = j;
						Refresh();
						return;
					}
				}
			}
		}
	}
}
