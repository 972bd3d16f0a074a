/*
 * Turns the downloaded store JSON into a StoreContent. The text is parsed with SimpleJSON, and
 * each element of every top-level array is turned back into a string and handed to the matching
 * model's Json.Map, which reads it with Unity's JsonUtility. If the text lacks the completion
 * marker, Parse returns null instead of content.
 */
using System;
using Torrotro.Downloadable.Models;
using SimpleJSON;

namespace Torrotro.Downloadable
{
	public class ContentParser
	{
		const string SECTIONS = "sections";
		const string TRADING_ITEMS = "trading_items";
		const string BUNDLES = "bundles";
		const string BANNERS = "banners";
		const string PICTURE_SETS = "picture_sets";
		const string MUSIC = "soundtracks";
		/// <summary>
		/// Parse searches the whole raw text for this string, so it may appear anywhere, not only
		/// as a top-level key.
		/// </summary>
		const string JSON_LOADED = "json_loaded_compleatly";

		public StoreContent Parse(string jsonString){
			JSONNode node = JSON.Parse (jsonString);

			// The marker check runs on the raw string after parsing; when the marker is absent the
			// result is null, so callers must handle a null StoreContent.
			if(jsonString.IndexOf (JSON_LOADED) == -1) {
				return null;
			}
				
			return new StoreContent {
				PictureSets 	= ParseArray<PictureSet>(PictureSet.Json.Map, node [PICTURE_SETS].AsArray),
				Banners 		= ParseArray<Banner>(Banner.Json.Map, node [BANNERS].AsArray),
				Sections 		= ParseArray<Section>(Section.Json.Map, node [SECTIONS].AsArray),
				SoundTracks 	= ParseArray<SoundTrack>(SoundTrack.Json.Map, node [MUSIC].AsArray),
				TradingItems 	= ParseArray<TradingItem>(TradingItem.Json.Map, node [TRADING_ITEMS].AsArray),
			};
		}

		private bool Comparer(PictureSet a, PictureSet b){
			return false;
		}

		/// <summary>
		/// Keeps input order: JSON element i becomes parsed[i], and an empty array gives an empty
		/// result array.
		/// </summary>
		private T[] ParseArray<T>(Func<string, T> map, JSONArray array){
			T[] parsed = new T[array.Count];
			for(int i = 0, max = array.Count; i < max; i++)
				parsed[i] = map (array [i].ToString ());
			return parsed;
		}
	}
}
