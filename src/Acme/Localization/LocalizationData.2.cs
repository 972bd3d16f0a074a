using System;
using System.Collections.Generic;
using Acme.Utils;
using UnityEngine;

namespace Acme.Localization
{
    /// <summary>
    /// Asset holding every localization domain, plus the languages each new key gets a slot for.
    /// </summary>
    [CreateAssetMenu(menuName = "Acme/Localization/Data", fileName = "LocalizationData")]
    public class LocalizationData : ScriptableObject
    {
        [SerializeField] 
        private Language[] languages;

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
            var entries = search.Split('.');
            return Get(entries[0], entries[1]);
        }

        /// <summary>
        /// Linear search by Name; with duplicate names the first domain wins. Returns null when
        /// none matches.
        /// </summary>
        public Domain Find(string domain)
        {
            var index = Array.FindIndex(Domains, x => x.Name == domain);
            if (index != -1)
            {
                return Domains[index];
            }
            return null;
        }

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

        /// <summary>
        /// Creates the domain if needed. That replaces the domains array, so earlier references to
        /// Domains no longer see the new entry.
        /// </summary>
        public void AddKey(string domain, string key)
        {
            var result = Find(domain);
            if (result == null)
            {
                var list = new List<Domain>(domains);
                result = new Domain {Name = domain};
                list.Add(result);
                domains = list.ToArray();
            }
            result.Add(key, GenerateId(), languages);
        }

        /// <summary>
        /// Ids are 24 random characters, regenerated until no domain holds them; after 100
        /// collisions the length becomes 32.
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
    
    
    /// <summary>
    /// One translated text for one language.
    /// </summary>
    [Serializable]
    public class Value
    {
        public Language Language;
        public string Text;
    }
}
