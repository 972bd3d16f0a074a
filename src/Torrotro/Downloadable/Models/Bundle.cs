/*
 * Holds a bundle's id, its item id and the ids of its member items, built from JSON by Json.Map;
 * its identity for intersection is BundleId.
 */
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	public class Bundle: IHaveId
	{
		public string BundleId;
		public string ItemId;
		public string[] Items;

		public class Json
		{
			public string bundle_id;
			public string item_id;
			public string[] items;

			public static Bundle Map(string jsonString) {
				Json json = JsonUtility.FromJson<Json>(jsonString);
				return new Bundle () {
					BundleId = json.bundle_id, 
					ItemId = json.item_id,				
					Items = json.items,				
				};
			}
		}

		public string Id {
			get { return BundleId; }
		}
	}
}
