/*
 * Serializable set of view prefabs: the daily reward window and icon, settings, menu, header,
 * horizontal scroll, scroll item and images icon, injected into WorkAround.
 */
using System;
using Acme.Gui;
using UnityEngine;
using Torrotro.Gui.Views;
namespace Torrotro.Gui {
	[Serializable]
	public class WindowPrefabs {
		public DailyRewardWindowView  DailyRewardWindowView; 
		public DailyRewardIconView  DailyRewardIconView; 

		[Header("GUI")]
		public SettingsView SettingsWindow;
		public MenuView Menu;
		public HeaderView Header;
		public HorizontalScrollView HorizontalScroll;
		public GameObject ScrollItemPrefab;
		public MyImagesView MyImagesIcon;
	}
}
