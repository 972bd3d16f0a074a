/*
 * Stores one coloring's state as JSON in PlayerPrefs under a lowercased key built from its
 * identifier. A base64 JPEG preview is kept under a second key, so it can be read without parsing
 * the save. Load returns null when nothing is saved, and Preview returns null when the preview key
 * is absent.
 */
using UnityEngine;
using System;


namespace Torrotro.Coloring.Common
{
	/// <summary>
	/// Simple class for save preferences in playerpref.
	/// </summary>
	[Serializable]
	public class SaveData
	{
		public const string NA = "n/a";

		public string identifier;
		public string[] palette;
		public int[] colors;
		public string version = "0";

		public string preview = NA;

		public SaveData(string uid = "")
		{
			identifier = uid;
		}

		public void Save(bool overwritePreview = true)
		{
			// Public fields, the preview included, go into the JSON, so the image is stored under
			// both keys.
			PlayerPrefs.SetString(Identifier(identifier), Write());
			if (overwritePreview)
			{
				PlayerPrefs.SetString(PreviewIdentifier(identifier), preview);
			}
			else 
			if(!PlayerPrefs.HasKey(PreviewIdentifier(identifier)))
			{
				// With overwritePreview false, an existing preview is kept and only a missing one
				// is written.
				PlayerPrefs.SetString(PreviewIdentifier(identifier), preview);
			}
		}

		public void SetPreview(Texture2D texture)
		{
			preview = Convert.ToBase64String(texture.EncodeToJPG(90));
		}

		public string Write()
		{
			return JsonUtility.ToJson(this);
		}

		public static SaveData Read(string data)
		{
			return JsonUtility.FromJson<SaveData>(data);
		}

		public static string PreviewString(string collection)
		{
			return PlayerPrefs.GetString(PreviewIdentifier(collection), NA);
		}

		public static Texture2D Preview(string collection)
		{
			var p = PreviewString(collection);
			if (p != NA)
			{
				Byte[] bytes = Convert.FromBase64String(p);
				Texture2D t = new Texture2D(512, 512);
				// LoadImage resizes the texture to the decoded image, so 512 by 512 is only the
				// starting size.
				t.LoadImage(bytes);

				return t;
			}
			else
			{
				return null;
			}
		}

		public static string Identifier(string collection)
		{
			// Lowercased, so identifiers that differ only in case, such as Cat and cat, share the
			// key coloring.cat.
			return
				string.Format("coloring.{0}", collection)
				.ToLower();
		}

		
		public static string PreviewIdentifier(string collection)
		{
			return
				string.Format("coloring.{0}.preview", collection)
				.ToLower();
		}

		public static SaveData Load(string collection)
		{
			if (Saved(collection))
			{
				return Read(PlayerPrefs.GetString(Identifier(collection)));
			}
			return null;
		}

		public static bool Saved(string collection)
		{
			return PlayerPrefs.HasKey(Identifier(collection));
		}
	}
}
