/*
 * Memoizing lookup layer over LocalizationData. Domains, keys by "domain.key" path, and keys by id
 * each get their own dictionary. Each entry is filled on the first successful query.
 */
using System;
using System.Collections.Generic;
using ModestTree;
using Zenject;

namespace Acme.Localization
{
    public class LocalizationCache
    {
        private readonly LocalizationData data;
        private readonly ILocalizationLanguage language;
        /// <summary>
        /// These caches are instance-local and never evicted, so every entry lives as long as this
        /// object.
        /// </summary>
        [NonSerialized] private Dictionary<string, Domain> cachedDomain = new Dictionary<string, Domain>();
        [NonSerialized] private Dictionary<string, Key> cachedKey = new Dictionary<string, Key>();
        [NonSerialized] private Dictionary<string, Key> cachedId = new Dictionary<string, Key>();

        [Inject]
        public LocalizationCache(LocalizationData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Expects "domain.key": a cache hit returns at once; otherwise the string is split on '.'
        /// and only the first two parts are used. A string with no dot has no split[1], so indexing
        /// it throws.
        /// </summary>
        public Key Find(string search)
        {
            if (cachedKey.ContainsKey(search))
            {
                return cachedKey[search];
            }
            var split = search.Split('.');
            return Find(split[0], split[1]);
        }

        public Key Find(string searchDomain, string searchKey)
        {
            var domain = FindDomain(searchDomain);
            if (domain != null)
            {
                var key = domain.Find(searchKey);
                if (key != null)
                {
                    // Stored under the rebuilt "domain.key" string so that a later Find(search)
                    // with the same path hits the cache. A missing key returns null and is not
                    // cached, so it is looked up again every time.
                    cachedKey[Concat(searchDomain, searchKey)] = key;
                    return key;
                }
            }
            return null;
        }

        public Domain FindDomain(string search)
        {
            if (cachedDomain.ContainsKey(search))
            {
                return cachedDomain[search];
            }
            var domain = data.Find(search);
            Assert.IsNotNull(domain, "Unknown domain \"" + search + "\"!");
            cachedDomain[search] = domain;
            return domain;
        }
        
        private string Concat(string domain, string key)
        {
            return domain + "." + key;
        }

        /// <summary>
        /// Ids are cached separately from paths; a key fetched by id does not fill cachedKey.
        /// </summary>
        public Key FindById(string id)
        {
            if (cachedId.ContainsKey(id))
            {
                return cachedId[id];
            }
            var result = data.FindKeyById(id);
            Assert.IsNotNull(result, "Unknown id \"" + id + "\"!");
            cachedId[id] = result;
            return result;
        }
    }
}
