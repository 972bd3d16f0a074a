/*
 * Shows the pencil column and the tone row of the palette. Start collects the ToneSprite children
 * of both arrangers, wires each one to fire its click signal with its own index, and colors each
 * pencil with tone 6 of its color set. Select moves the highlight to a pencil and a tone, repaints
 * every tone with the chosen pencil's colors and returns the picked color.
 */
using System;
using Torrotro.Coloring.Helpers;
using static Torrotro.Gui.GameSignal;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Torrotro.Coloring
{
	public class PaletteView : MonoBehaviour
	{
		[SerializeField] private string            _selectedColor;
		[SerializeField] private string            _unselectedColor;
		[SerializeField] private PencilsArrange    _pencilsArrange;
		[SerializeField] private PencilsArrange    _tonesArrange;
		private                  ToneSprite[]      _pencils;
		private                  ToneSprite[]      _tones;
		private                  ToneSprite        _pencil;
		private                  ToneSprite        _tone;
		private                  ClickOnPencil     _clickOnPencil;
		private                  ClickOnTone       _clickOnTone;
		private                  ColorTones        _colorTones;

		[Inject, UsedImplicitly]
		private void Constructor(ClickOnPencil clickOnPencil, ClickOnTone clickOnTone, ColorTones colorTones)
		{
			_clickOnPencil = clickOnPencil;
			_clickOnTone   = clickOnTone;
			_colorTones     = colorTones;
		}

		private void Start()
		{
			// Child order from GetComponentsInChildren sets the indices, so the first pencil child
			// fires index 0.
			_pencils = GetTones(_pencilsArrange.gameObject, _clickOnPencil.Fire);
			D.Log(name, _pencils.Length, _pencilsArrange.name);
			_pencil = _pencils[0];
			_tones  = GetTones(_tonesArrange.gameObject, _clickOnTone.Fire);
			_tone   = _tones[0];
			// Needs at least as many pencil sprites as tone sets, and seven or more colors in each
			// set.
			for (int i = 0; i < _colorTones.Tones.Length; i++)
			{
				_pencils[i].SetColor(_colorTones.Tones[i].Colors[6]);
			}

			Select(6, 6);
		}

		private static ToneSprite[] GetTones(GameObject parent, Action<int> callback)
		{
			var tones = parent.GetComponentsInChildren<ToneSprite>();
			for (int i = 0, count = tones.Length; i < count; i++)
			{
				tones[i].Initialize(i, callback);
			}

			return tones;
		}

		public Color Select(int pencil, int tone)
		{
			// The previous pencil and tone are reset before the new ones are highlighted, so one
			// of each stays marked.
			_pencilsArrange.Deselect(_pencil.transform);
			_pencil = _pencils[pencil];
			_pencilsArrange.Select(_pencil.transform);
			_tone.SetSprite(_unselectedColor);
			_tone = _tones[tone];
			_tone.SetSprite(_selectedColor);
			var pencilColors = _colorTones.Tones[pencil];
			// Each tone sprite takes the color at its own index, so a tone set needs at least as
			// many colors as there are tone sprites.
			for (int i = 0; i < _tones.Length; i++)
			{
				_tones[i].SetColor(pencilColors.Colors[i]);
			}

			return pencilColors.Colors[tone];
		}
	}
}
