/*
 * Builds analytics event names by joining an identifier and optional parameters with underscores,
 * lowercases them and passes them to the ad SDK through AdvertiseStatic. Most category and image
 * helpers send two events, one with the category alone and one with a position added, so both
 * totals and per-position counts are recorded. Positions are sent one-based, except in
 * CategoryClear.
 */
using System;

namespace Advertise {
	public class AnalyticsManager {
		/// <summary>
		/// This prefix ends in an underscore, so joined names get a double one, e.g.
		/// "return_clear_category__animals".
		/// </summary>
		private const string CATEGORY_CLEAR = "return_clear_category_";
		private const string CATEGORY_START = "category_start";
		private const string CATEGORY_CONTINUE = "return_continue_category";
		private const string CATEGORY_CANCEL = "return_cancel_category";
		private const string CLICK_PIPETTE = "game_click_pipette";
		private const string CLICK_PIPETTE_CANCEL = "game_click_pipette_cancel";
		private const string CLICK_MENU = "game_click_menu";
		private const string CLICK_UNDO = "game_click_undo";
		private const string CLICK_COLOR = "game_color";
		private const string OPEN_SETTINGS = "settings";
		private const string COINS_SHOP = "coins_shop";
		private const string NO_MONEY = "no_money";
		private const string IMAGE = "image";
		private const string BUY_BUNDLE = "buy_bundle";
		private const string BUY_CATEGORY = "buy_category";
		private const string DOWNLOAD = "download";
		private const string CATEGORY_CLICK = "category_click";
		private const string SETTINGS_RATE_US = "settings_rate_us";

		public static void Send(string identifier) {
			// The whole name is lowercased, parameters included, so "Cats" and "cats" report as
			// the same event.
			identifier = identifier.ToLower();
			AdvertiseStatic.SendEvent(identifier);
		}

		/// <summary>
		/// A null or empty param drops the suffix instead of leaving a trailing underscore.
		/// </summary>
		public static void Send(string identifier, string param) {
			if (string.IsNullOrEmpty(param))
				Send(identifier);
			else
				Send(identifier + "_" + param);
		}

		/// <summary>
		/// Only an empty paramB falls back; an empty paramA with a paramB still joins, e.g. "x"
		/// with "" and "b" gives "x__b".
		/// </summary>
		public static void Send(string identifier, string paramA, string paramB) {
			if (string.IsNullOrEmpty(paramB))
				Send(identifier, paramA);
			else
				Send(identifier + "_" + paramA + "_" + paramB);
		}

		/// <summary>
		/// Unlike the other category helpers, index is sent as given, not plus one.
		/// </summary>
		public static void CategoryClear(string category, int index) {
			Send(CATEGORY_CLEAR, category);
			Send(CATEGORY_CLEAR, category, index.ToString());
		}

		public static void CategoryStart(string category, int index) {
			Send(CATEGORY_START, category);
			// index is zero-based; category "cats" with index 0 sends "category_start_cats" and
			// then "category_start_cats_1".
			Send(CATEGORY_START, category, (index + 1).ToString());
		}

		public static void CategoryContinue(string category, int index) {
			Send(CATEGORY_CONTINUE, category);
			Send(CATEGORY_CONTINUE, category, (index + 1).ToString());
		}

		public static void CategoryCancel(string category, int index) {
			Send(CATEGORY_CANCEL, category);
			Send(CATEGORY_CANCEL, category, (index + 1).ToString());
		}

		public static void GameClickPipette() {
			Send(CLICK_PIPETTE);
		}

		public static void GameClickPipetteCancel() {
			Send(CLICK_PIPETTE_CANCEL);
		}

		public static void GameClickMenu() {
			Send(CLICK_MENU);
		}

		public static void GameClickUndo() {
			Send(CLICK_UNDO);
		}

		public static void GameClickColor(string name, int index) {
			// Sends one event only, with the color's one-based position.
			Send(CLICK_COLOR, name, (index + 1).ToString());
		}

		public static void Settings(string from) {
			Send(OPEN_SETTINGS, from);
		}

		public static void CoinsShop(string from) {
			Send(COINS_SHOP, from);
		}

		public static void NoMoney(string from) {
			Send(NO_MONEY, from);
		}

		public static void Image(string category, int index) {
			Send(IMAGE, category);
			Send(IMAGE, category, (index + 1).ToString());
		}

		public static void BuyBundle(string name) {
			Send(BUY_BUNDLE, name);
		}

		public static void BuyCategory(string name) {
			Send(BUY_CATEGORY, name);
		}

		public static void Download(string name) {
			Send(DOWNLOAD, name);
		}

		public static void CategoryClick(string from, string category) {
			// An empty category falls back to "category_click_" plus from.
			Send(CATEGORY_CLICK, from, category);
		}

		public static void SettingsRateUs() {
			Send(SETTINGS_RATE_US);
		}
	}
}
