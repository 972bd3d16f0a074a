/*
 * Holds the downloadable content catalogue as one lazily loaded instance that is read from and
 * written to XML: trading items, bundles, banners, picture sets, store sections and soundtracks,
 * each in a dictionary keyed by its ID or alias. Instance calls ContentLoader.Load while empty,
 * and still returns null if that leaves it unset. The Add methods merge incoming entries by key,
 * mostly by updating the stored object, and the static getters read from the instance and return
 * null for empty or unknown keys. Static fields marked XmlIgnore carry session state outside the
 * saved catalogue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace DLC {
	public class Content {
		private static Content _instance;

		[XmlIgnore]
		public static Content Instance {
			get {
				if (_instance == null)
					ContentLoader.Load();
				return _instance;
			}
			set { _instance = value; }
		}

		/// <summary>
		/// Returns false only when the file exists and parses; a missing file or any parse error
		/// installs an empty Content and returns true. The reader prohibits DTDs and has no
		/// resolver.
		/// </summary>
		public static bool Deserialize(String path) {
			if (File.Exists(path)) {
				var serializer = new XmlSerializer(typeof(Content));
				var stream = new FileStream(path, FileMode.Open);

				try {
					var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
					_instance = serializer.Deserialize(XmlReader.Create(stream, settings)) as Content;
					stream.Close();
					return false;
				} catch (Exception e) {
					Debug.LogWarning(e);
					stream.Close();
					_instance = new Content();
					return true;
				}
			}
			_instance = new Content();
			return true;
		}
		[XmlIgnore]
		public static string MainMenuOpenPackage;
		[XmlIgnore]
		public static PictureSet DefaultOpenedPackage;
		[XmlIgnore]
		public static PictureSet DownloadedPackage;
		[XmlIgnore]
		public static Picture LastUsed;

		public SerializableDictionary<String, TradingItem> TradingItems = new SerializableDictionary<string, TradingItem>();
		public SerializableDictionary<String, StoreBundle> StoreBundles = new SerializableDictionary<string, StoreBundle>();
		public SerializableDictionary<String, StoreBanner> StoreBanners = new SerializableDictionary<string, StoreBanner>();
		public SerializableDictionary<String, PictureSet> PictureSets = new SerializableDictionary<string, PictureSet>();
		public SerializableDictionary<String, StoreSection> StoreSections = new SerializableDictionary<string, StoreSection>();
		public SerializableDictionary<string, Soundtrack> SoundTracks = new SerializableDictionary<string, Soundtrack>();

		[XmlIgnore]
		public static Dictionary<String, PictureSet> Regular {
			// These wrappers go through Instance, so the first access can trigger loading.
			get { return Instance.PictureSets; }
		}

		[XmlIgnore]
		public static Dictionary<String, StoreBundle> Bundles {
			get { return Instance.StoreBundles; }
		}

		[XmlIgnore]
		public static SerializableDictionary<string, Soundtrack> Tracks {
			get { return Instance.SoundTracks; }
		}

		[XmlIgnore]
		public static bool IsEmpty {
			// Only picture sets count: a catalogue with items but no sets is still empty.
			get { return Instance.PictureSets.Keys.Count == 0; }
		}

		public static bool IsSetRegular(string key) {
			return Regular.ContainsKey(key);
		}

		/// <summary>
		/// Existing sections are updated in place, so objects held elsewhere see the new data.
		/// </summary>
		public void AddSectionToInstance(StoreSection section) {
			if (!StoreSections.ContainsKey(section.SectionID))
				StoreSections.Add(section.SectionID, section);
			else
				StoreSections[section.SectionID].Update(section);
		}

		public static void AddSection(StoreSection section) {
			Instance.AddSectionToInstance(section);
		}

		/// <summary>
		/// Unlike the other Add methods, a duplicate bundle ID replaces the stored object instead
		/// of updating it.
		/// </summary>
		public void AddBundleToInstance(StoreBundle bundle) {
			if (!StoreBundles.ContainsKey(bundle.BundleID))
				StoreBundles.Add(bundle.BundleID, bundle);
			else
				StoreBundles[bundle.BundleID] = bundle;
		}

		public void AddTrackToInstance(Soundtrack track) {
			if (!SoundTracks.ContainsKey(track.TrackId))
				SoundTracks.Add(track.TrackId, track);
			else
				SoundTracks[track.TrackId].Update(track);
		}

		[XmlIgnore]
		public static List<StoreSection> PrecompiledStoreSectionStorage;

		/// <summary>
		/// Removes the precompiled section IDs only when more sections are stored than were
		/// precompiled. E.g. 5 stored and 3 precompiled removes those 3 and clears the list; 3 and
		/// 3 changes nothing.
		/// </summary>
		public void RemovePreCompiledContentFromInstance() {
			if (PrecompiledStoreSectionStorage != null && StoreSections.Values.Count > PrecompiledStoreSectionStorage.Count) {
				foreach (var element in PrecompiledStoreSectionStorage)
					StoreSections.Remove(element.SectionID);
				PrecompiledStoreSectionStorage.Clear();
			}
		}

		/// <summary>
		/// Linear scan that returns the first bundle whose TradingItemID matches; an empty ID
		/// returns null at once.
		/// </summary>
		public static StoreBundle GetBundleByTradingItemId(string tradingItemID) {
			if (string.IsNullOrEmpty(tradingItemID))
				return null;
			foreach (var bundle in Instance.StoreBundles.Values)
				if (bundle.TradingItemID == tradingItemID)
					return bundle;
			return null;
		}

		public void AddBannerToInstance(StoreBanner banner) {
			if (!StoreBanners.ContainsKey(banner.BannerID))
				StoreBanners.Add(banner.BannerID, banner);
			else
				StoreBanners[banner.BannerID].Update(banner);
		}

		public static StoreBanner GetBanner(string bannerID) {
			// Reading Instance here also triggers the lazy load.
			if (Instance != null && !string.IsNullOrEmpty(bannerID) && Instance.StoreBanners.ContainsKey(bannerID))
				return Instance.StoreBanners[bannerID];
			return null;
		}

		public void AddTradingItemToInstance(TradingItem tradingItem) {
			// Invalid items are logged field by field and skipped, never stored.
			if (!tradingItem.IsValid) {
				Debug.LogWarning("NOTVALID");
				Debug.LogWarning(tradingItem.Cost);
				Debug.LogWarning(tradingItem.ItemID);
				Debug.LogWarning(tradingItem.Name);
				Debug.LogWarning(tradingItem.Description);
				Debug.LogWarning(tradingItem.ProductID);
				return;
			}
			if (!TradingItems.ContainsKey(tradingItem.ItemID))
				TradingItems.Add(tradingItem.ItemID, tradingItem);
			else
				TradingItems[tradingItem.ItemID].Update(tradingItem);
		}

		public static TradingItem GetTradingItemByItemID(string itemID) {
			if (Instance != null && !string.IsNullOrEmpty(itemID) && Instance.TradingItems.ContainsKey(itemID))
				return Instance.TradingItems[itemID];
			return null;
		}

		public void AddPictureSetToInstance(PictureSet pictureSet) {
			// A duplicate alias is merged only when the incoming Version is higher; stored 3 and
			// incoming 3 does nothing, while incoming 4 updates both the set and its pictures.
			if (!PictureSets.ContainsKey(pictureSet.Alias))
				PictureSets.Add(pictureSet.Alias, pictureSet);
			else if (PictureSets[pictureSet.Alias].Version < pictureSet.Version) {
				PictureSets[pictureSet.Alias].Update(pictureSet);
				PictureSets[pictureSet.Alias].UpdatePictures(pictureSet);
			}
		}

		public static void AddPictureSet(PictureSet pictureSet) {
			Instance.AddPictureSetToInstance(pictureSet);
		}

		public static PictureSet GetPictureSet(string alias) {
			if (string.IsNullOrEmpty(alias))
				return null;
			return !Instance.PictureSets.ContainsKey(alias) ? null : Instance.PictureSets[alias];
		}

		public static PictureSet GetPictureSetByProductId(string productId) {
			// Returns the first set whose ProductId matches, or null.
			foreach(var element in Regular.Values) {
				if (element.ProductId == productId)
					return element;
			}
			return null;
		}
	}
}
