/*
 * A soundtrack entry built from JSON, with track_id, url_location and filelength renamed to Track,
 * Url and Length. Its identity for intersection is the display name, so two tracks with the same
 * name count as one.
 */
using UnityEngine;

namespace Torrotro.Downloadable.Models
{
	public class SoundTrack : IHaveId
	{
		public int Track;
		public string Name;
		public string Url;
		public string Filename;
		public int Length;

		public class Json
		{
			public int track_id;
			public int filelength;
			public string url_location;
			public string filename;
			public string name;

			public static SoundTrack Map (string jsonString)
			{
				Json json = JsonUtility.FromJson<Json> (jsonString);
				return new SoundTrack () {
					Track = json.track_id,
					Url = json.url_location,
					Filename = json.filename,
					Length = json.filelength,
					Name = json.name,
				};
			}
		}

		public string Id {
			get { return Name; }
		}
	}
}
