/*
 * Describes a downloadable picture set and builds it from its JSON form. Json.Map reads the text
 * with JsonUtility and copies the scalar fields with several renames: package_id to Alias,
 * ribbon_id to Ribbon, availability to Available and autoload to Preload. It replaces the default
 * DateFrame only when a timeframe object is present. The set's identity for intersection is its
 * item id.
 */
using System;
using SimpleJSON;
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	[Serializable]
	public class PictureSet : IHaveId
	{
		public int Version;
		public int CoverIndex;
		public bool CoverIndexIsRandomized;
		public bool Available;
		public bool Promoted;
		public bool Preload;
		public string Alias;
		public string ItemId;
		public string Name;
		public DLC.PictureSetStatus Status;
		public int Size;
		/// <summary>
		/// This default is what the set keeps when Map finds no timeframe.
		/// </summary>
		public DLC.DateFrame DateFrame = new DLC.DateFrame ();
		public string Ribbon = string.Empty;
		public DLC.Picture[] Pictures;

		public class Json
		{
			public int version = 0;
			public int cover_index = 0;
			public int size = 0;
			public string name = "";
			public string package_id = "";
			public string item_id = "";
			public string ribbon_id = "";
			public DLC.DateFrame.Json timeframe = null;
			public bool autoload = false;
			public bool cover_index_is_randomized = false;
			public bool availability = true;
			public bool promoted = false;

			public static PictureSet Map (string jsonString)
			{
				Json json = JsonUtility.FromJson<Json> (jsonString);
				var pictureSet = new PictureSet () {
					Version = json.version,
					CoverIndex = json.cover_index,
					CoverIndexIsRandomized = json.cover_index_is_randomized,
					Alias = json.package_id,
					ItemId = json.item_id,
					Name = json.name,
					Size = json.size,
					Ribbon = json.ribbon_id,
					Available = json.availability,
					Promoted = json.promoted,
					Preload = json.autoload,
				};
				// A null timeframe leaves the default DateFrame in place; otherwise the nested
				// JSON object converts itself through its own Map.
				if (json.timeframe != null)
					pictureSet.DateFrame = json.timeframe.Map ();
				return pictureSet;
			}
		}

		public string Id {
			get {
				return ItemId;
			}
		}
	}
}
