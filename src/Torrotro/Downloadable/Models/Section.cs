/*
 * A store section with a name, version, display order, content type and item ids, built from JSON
 * by Json.Map and identified by SectionId.
 */
using System;
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	public class Section : IHaveId
	{
		public string SectionId;
		public string Name;
		public int Version;
		public int Order;
		public DLC.StoreSectionContentType ContentType;
		public string[] Items;

		public class Json
		{
			public string section_id;
			public string name;
			public int version;
			public int order;
			public string content_type;
			public string[] items;

			public static Section Map (string jsonString)
			{
				Json json = JsonUtility.FromJson<Json> (jsonString);
				// content_type is compared case-sensitively with the enum name "SET". Any other
				// value, including a missing one, becomes TRADING_ITEM, so "set" or "Set" maps to
				// TRADING_ITEM.
				return new Section () {
					SectionId = json.section_id,
					Name = json.name,
					Version = json.version,
					Order = json.order,
					ContentType = (json.content_type == DLC.StoreSectionContentType.SET.ToString ()) ? DLC.StoreSectionContentType.SET : DLC.StoreSectionContentType.TRADING_ITEM,
					Items = json.items,
				};
			}   
		}

		public string Id {
			get { return SectionId; }
		}
	}
}
