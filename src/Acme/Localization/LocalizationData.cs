/*
 * A ScriptableObject asset that holds the language list and a tree of domains. Each domain holds
 * keys, and each key holds one text Value per language. Keys are found either by domain and key
 * name or by a generated Id, which is searched across all domains. AddKey creates the domain if it
 * is missing and adds the key with empty text for every configured language.
 */
using System;
using System.Collections.Generic;
using Acme.Utils;
using UnityEngine;

using ModestTree;

namespace Acme.Localization
{
	[CreateAssetMenu(menuName = "Acme/Localization/Data", fileName = "LocalizationData")]
	public class LocalizationData : ScriptableObject
	{
		[SerializeField] 
		private Language[] languages;

		/// <summary>
		/// The public domains field and the Domains property share one array, so AddKey replacing
		/// the field changes what Domains returns.
		/// </summary>
		[SerializeField]
		public Domain[] domains;

		public Language[] Languages
		{
			get { return languages; }
		}
		
		public Domain[] Domains
		{
			get
			{
				return domains;
			}
			private set
			{
				domains = value;
			}
		}

		public Key Get(string searchDomain, string searchKey)
		{
			var domain = Find(searchDomain);
			if (domain != null)
			{
				return domain.Find(searchKey);
			}
			return null;
		}
		
		public Key Get(string search)
		{
			// "Menu.Title" gives the domain "Menu" and the key "Title". Parts after a second dot
			// are ignored, and the text must contain at least one dot.
			var entries = search.Split('.');
			return Get(entries[0], entries[1]);
		}

		public Domain Find(string domain)
		{
			var index = Array.FindIndex(Domains, x => x.Name == domain);
			if (index != -1)
			{
				return Domains[index];
			}
			return null;
		}

		/// <summary>
		/// Returns the first domain, in array order, that holds a key with this Id.
		/// </summary>
		public Domain FindById(string id)
		{
			for (int index = 0, n = Domains.Length; index < n; index++)
			{
				var domain = Domains[index];
				if (domain.FindById(id) != null)
				{
					return domain;
				}
			}
			return null;
		}
		
		public Key FindKeyById(string id)
		{
			for (int index = 0, n = Domains.Length; index < n; index++)
			{
				var domain = Domains[index];
				var key = domain.FindById(id);
				if (key != null)
				{
					return key;
				}
			}
			return null;
		}

		public bool Exists(string domain)
		{
			return Array.FindIndex(Domains, x => x.Name == domain) != -1;
		}

		public void AddKey(string domain, string key)
		{
			var result = Find(domain);
			if (result == null)
			{
				// Arrays cannot grow, so the domains are copied into a list, the new domain is
				// appended, and the field is replaced with a new array.
				var list = new List<Domain>(domains);
				result = new Domain {Name = domain};
				list.Add(result);
				domains = list.ToArray();
			}
			result.Add(key, GenerateId(), languages);
		}

		/// <summary>
		/// Draws a random 24-character Id and draws again, recursively, while any key in any domain
		/// already has it. Once attempt reaches 101, the length becomes 32.
		/// </summary>
		private string GenerateId(int attempt = 0)
		{
			var result = StringUtils.Random(24);
			if (attempt > 100)
			{
				result = StringUtils.Random(32);
			}
			if (FindById(result) != null)
			{
				return GenerateId(attempt + 1);
			}
			return result;
		}
	}

	[Serializable]
	public class Domain
	{
		public string Name;
		/// <summary>
		/// Starts as an empty array so FindIndex works on a newly created domain.
		/// </summary>
		public Key[] Keys = new Key[0];
		
		public bool Exists(string key)
		{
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
		
		public void Add(string name, string id, Language[] languages)
		{
			// Key names must be unique within a domain. Ids come from the caller.
			Assert.That(!Exists(name), "Key \"" + name + "\" already exists");
			
			List<Key> list = new List<Key>(Keys);
			
			// Creates one Value per configured language, each with empty text, so every language
			// has an entry from the start.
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

		public string Get(Language languageCode)
		{
			int index = Array.FindIndex(Values, x => x.Language == languageCode);
			// A language with no Value yields an empty string instead of null.
			return index == -1 ? string.Empty : Values[index].Text;
		}

		public void Set(Language languageCode, string text)
		{
			// An existing entry for the language is updated in place; otherwise a new Value is
			// appended by rebuilding the array.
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
	
	[Serializable]
	public class LanguageGroup
	{
		public Language[] Desire;
		public Language Substitution;
	}
	
	[Serializable]
	public class Value
	{
		public Language Language;
		public string Text;
	}
}
