/*
 * A TradingItem holds no fields: Json.Map parses the text and returns an empty item, and every
 * item's Id is the empty string.
 */
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	public class TradingItem : IHaveId
	{
		public class Json
		{
			public static TradingItem Map(string jsonString) {
				Json json = JsonUtility.FromJson<Json> (jsonString);
				return new TradingItem () {

				};
			}
		}

		public string Id {
			get { return string.Empty; }
		}
	}
}
