/*
 * A Ribbon carries no data: Json.Map parses the text but returns an empty Ribbon, and its Id is
 * null.
 */
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	public class Ribbon: IHaveId
	{
		public class Json {
			public static Ribbon Map(string jsonString){
				Json json = JsonUtility.FromJson<Json> (jsonString);
				return new Ribbon ();
			}
		}

		public string Id {
			get { return null; }
		}
	}
}
