using System;
using System.Collections.Generic;

using ModestTree;

namespace Acme.Localization
{
	[Serializable]
	public class Domain
	{
		public string Name;
		/// <summary>
		/// Arrays start empty, so lookups on new objects return "not found" rather than throwing.
		/// </summary>
		public Key[] Keys = new Key[0];
		
		public bool Exists(string key)
		{
			// Lookups are linear scans and return the first match when names repeat.
			return Array.FindIndex(Keys, x => x.Name == key) != -1;
		}
		
		public Key Find(string key)
		{
			int index = Array.FindIndex(Keys, x => x.Name == key);
			return index == -1 ? null : Keys[index];
		}
		
		public Key FindById(string id)
		{
			int index = Array.FindIndex(Keys, x => x.Id == id);
			return index == -1 ? null : Keys[index];
		}
		
		/// <summary>
		/// The new key gets one empty text for each language given; the keys array is replaced, not
		/// appended in place.
		/// </summary>
		public void Add(string name, string id, Language[] languages)
		{
			Assert.That(!Exists(name), "Key \"" + name + "\" already exists");
			
			List<Key> list = new List<Key>(Keys);
			
			Value[] values = new Value[languages.Length];
			for (int i = 0, n = languages.Length; i < n; i++)
				values[i] = new Value { Language = languages[i], Text = string.Empty };
			list.Add(new Key { Name = name, Id = id, Values = values });			
			
			Keys = list.ToArray();
		}
	}

	[Serializable]
	public class Key
	{
		public string Name;
		public string Id;
		public Value[] Values = new Value[0];
		
		public bool Exists(Language languageCode)
		{
			return Array.FindIndex(Values, x => x.Language == languageCode) != -1;
		}

		/// <summary>
		/// A missing language gives an empty string.
		/// </summary>
		public string Get(Language languageCode)
		{
			int index = Array.FindIndex(Values, x => x.Language == languageCode);
			return index == -1 ? string.Empty : Values[index].Text;
		}

		/// <summary>
		/// Updates an existing language's text in place, otherwise appends a new entry.
		/// </summary>
		public void Set(Language languageCode, string text)
		{
			int index = Array.FindIndex(Values, x => x.Language == languageCode);
			if (index != -1)
			{
				Values[index].Text = text;
				return;
			}
			
			List<Value> list = new List<Value>(Values);
			list.Add(new Value { Language = languageCode, Text = text });
			Values = list.ToArray();
		}
	}
	
	/// <summary>
	/// Languages in Desire map to Substitution when picking a fallback language.
	/// </summary>
	[Serializable]
	public class LanguageGroup
	{
		public Language[] Desire;
		public Language Substitution;
	}
}
