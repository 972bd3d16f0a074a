/*
 * Holds one store banner, built from its snake_case JSON form by Json.Map; width and height are
 * read by JsonUtility but are not copied into the Banner.
 */
using System;
using Torrotro.Downloadable;
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	public class Banner : IHaveId
	{
		public string BannerId;
		public string Version;
		public string ItemId;
		public string ImageUrl;

		public class Json
		{
			public string banner_id;
			public string version;
			public string item_id;
			public string image_url;
			public int width;
			public int height;

			public static Banner Map (string jsonString)
			{
				Json json = JsonUtility.FromJson<Json>(jsonString);
				return new Banner () {
					BannerId = json.banner_id,
					ImageUrl = json.image_url,
					Version = json.version,
					ItemId = json.item_id,
				};
			}
		}

		/// <summary>
		/// Intersection identity is the item id, not BannerId, so two banners that point at the
		/// same item count as one entry.
		/// </summary>
		public string Id {
			get { return ItemId; }
		}
	}
}
