/*
 * Merges a downloaded content JSON into an existing Content model in place and returns that same
 * model. Parse first checks the text for the completion marker key, then handles sections,
 * banners, trading items, bundles, picture sets and soundtracks in that order. Each of the six
 * parsers builds an object per array item, passes it to the model's matching Add method and
 * records its id. It then removes every model entry whose key was not recorded, so items dropped
 * from the list disappear from the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

namespace DLC.Marshalling {

    public class ContentStoreParser {
        public const string KEY_SECTIONS = "sections";
        public const string KEY_TRADING_ITEMS = "trading_items";
        public const string KEY_BUNDLES = "bundles";
        public const string KEY_BANNERS = "banners";
        public const string KEY_PICTURE_SETS = "picture_sets";
        public const string KEY_TRACKS = "soundtracks";
        public const string KEY_DATE_FRAME = "timeframe";
        public const string KEY_VISIBILITY_DATE_FRAME = "visibility_timeframe";
        public const string KEY_FREE_DATE_FRAME = "free_timeframe";
        public const string KEY_SUPPRESS_STATUS_PAID = "suppress_paid_status";
        public const string KEY_HIDE_LOCKED = "hide_locked";
        public const string KEY_SHOW_LOCK_ICON = "show_lock_icon";
        public const string KEY_STRING_SETS = "string_sets";
        public const string KEY_JSON_LOADED = "json_loaded_compleatly";


        public static Content Parse(string jsonString, Content newContentModel) {
            // An ordinal substring search done before any JSON parsing; text without the marker is
            // logged and the model comes back untouched, so the caller keeps its previous content.
            if (jsonString.IndexOf(KEY_JSON_LOADED, StringComparison.Ordinal) == -1) {
                UnityEngine.Debug.LogError("Error loading json");
                UnityEngine.Debug.LogWarning(jsonString);
                return newContentModel;
            }
            // Each step below changes newContentModel directly, so an exception partway through
            // leaves earlier sections updated and later ones as they were.
            var jsonNode = JSONNode.Parse(jsonString);
            parseStoreSection(jsonNode, newContentModel);
            parseStoreBanners(jsonNode, newContentModel);
            parseTradingItems(jsonNode, newContentModel);
            parseBundles(jsonNode, newContentModel);
            parsePictureSets(jsonNode, newContentModel);
            parseTracks(jsonNode, newContentModel);
            return newContentModel;
        }


        private static void parseTracks(JSONNode contentStoreModel, Content newContentModel) {
            JSONArray arraySoundTracks = contentStoreModel[KEY_TRACKS].AsArray;
            var updatedTracksIDList = new Dictionary<string, Soundtrack>();
            foreach (JSONNode item in arraySoundTracks) {
                Soundtrack soundtrack = new Soundtrack(item);
                // Dictionary.Add throws on a duplicate TrackId; a duplicate id in any other
                // section's array likewise stops the parse at that item.
                updatedTracksIDList.Add(soundtrack.TrackId, soundtrack);
                newContentModel.AddTrackToInstance(soundtrack);
            }
            // Pruning walks a copy because removing from a dictionary while enumerating it throws.
            var tracksAsList = newContentModel.SoundTracks.ToList();
            foreach (var track in tracksAsList) {
                if (!updatedTracksIDList.ContainsKey(track.Key)) {
                    newContentModel.SoundTracks.Remove(track.Key);
                }
            }
        }

        private static void parsePictureSets(JSONNode contentStoreModel, Content newContentModel) {
            JSONArray arraySets = contentStoreModel[KEY_PICTURE_SETS].AsArray;
            var updatedSetsList = new Dictionary<string, PictureSet>();
            foreach (JSONNode item in arraySets) {
                PictureSet set = new PictureSet(item);
                // Picture sets are keyed by Alias, the same key ContentLoader uses to look them up
                // and to tag archive downloads.
                updatedSetsList.Add(set.Alias, set);
                newContentModel.AddPictureSetToInstance(set);
            }
            var setsAsList = newContentModel.PictureSets.ToList();
            // Example: if the model held sets a and b and the JSON lists b and c, this loop
            // removes a and keeps b and c.
            foreach (var set in setsAsList) {
                if (!updatedSetsList.ContainsKey(set.Key)) {
                    newContentModel.PictureSets.Remove(set.Key);
                }
            }            
        }

        private static void parseBundles(JSONNode contentStoreModel, Content newContentModel) {
            JSONArray arrayBundle = contentStoreModel[KEY_BUNDLES].AsArray;
            var updatedBundlesIDList = new Dictionary<string, StoreBundle>();
            foreach (JSONNode item in arrayBundle) {
                StoreBundle bundle = new StoreBundle(item);
                updatedBundlesIDList.Add(bundle.BundleID, bundle);
                newContentModel.AddBundleToInstance(bundle);
            }
            var bundlesAsList = newContentModel.StoreBundles.ToList();
            foreach (var bundle in bundlesAsList) {
                if (!updatedBundlesIDList.ContainsKey(bundle.Key)) {
                    newContentModel.StoreBundles.Remove(bundle.Key);
                }
            }          
        }

        private static void parseStoreSection(JSONNode contentStoreModel, Content newContentModel) {

            JSONArray arraySection = contentStoreModel[KEY_SECTIONS].AsArray;
            var updatedSectionIDList = new Dictionary<string, StoreSection>();
            foreach (JSONNode item in arraySection) {
                StoreSection section = new StoreSection(item);
                // Only this dictionary's keys are used, as the set of ids to keep; its values are
                // not read here.
                updatedSectionIDList.Add(section.SectionID, section);
                newContentModel.AddSectionToInstance(section);
            }
            var sectionsAsList = newContentModel.StoreSections.ToList();
            foreach (var section in sectionsAsList) {
                if (!updatedSectionIDList.ContainsKey(section.Key)) {
                    newContentModel.StoreSections.Remove(section.Key);
                }
            }
        }

        private static void parseTradingItems(JSONNode contentStoreModel, Content newContentModel) {
            JSONArray arrayTradingItem = contentStoreModel[KEY_TRADING_ITEMS].AsArray;
            var updatedTradingItemIDList = new Dictionary<string, TradingItem>();
            
            foreach (JSONNode item in arrayTradingItem) {
                TradingItem tradingItem = new TradingItem(item);
                updatedTradingItemIDList.Add(tradingItem.ItemID, tradingItem);
                // The object added to the model is a second one built from the same item, not the
                // one whose id was recorded.
                newContentModel.AddTradingItemToInstance(new TradingItem(item));
            }
            var tradingItemsAsList = newContentModel.TradingItems.ToList();
            foreach (var tradingItem in tradingItemsAsList) {
                if (!updatedTradingItemIDList.ContainsKey(tradingItem.Key)) {
                    newContentModel.TradingItems.Remove(tradingItem.Key);
                }
            }

        }

        private static void parseStoreBanners(JSONNode contentStoreModel, Content newContentModel) {
            JSONArray arrayStoreBanner = contentStoreModel[KEY_BANNERS].AsArray;
            var updatedBannersIDList = new Dictionary<string, StoreBanner>();
            foreach (JSONNode item in arrayStoreBanner) {
                StoreBanner banner = new StoreBanner(item);
                updatedBannersIDList.Add(banner.BannerID, banner);
                newContentModel.AddBannerToInstance(banner);
            }
            var bannersAsList = newContentModel.StoreBanners.ToList();
            foreach (var banner in bannersAsList) {
                if (!updatedBannersIDList.ContainsKey(banner.Key)) {
                    newContentModel.StoreBanners.Remove(banner.Key);
                }
            }
        }
    }
}
