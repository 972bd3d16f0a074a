#if UNITY_IOS
using UnityEngine;
using Prime31;

namespace Acme.Cloud.DataService
{
    public class IOSDataService : IDataService
    {
        public IOSDataService() {}

        #region Getter
        public long GetLong(string key, long defaultValue)
        {
            if (Has(key))
                return GetLong(key);
            return defaultValue;
        }

        public long GetLong(string key)
        {
            string data = GetString(key);
            long result = 0;
            if (long.TryParse(data, out result))
                return result;
            return 0;
        }

        public string GetString(string key, string defaultValue)
        {
            if (Has(key))
                return GetString(key);
            return defaultValue;
        }

        public string GetString(string key)
        {
            return P31Prefs.getString(key);
        }

        public bool GetBool(string key, bool defaultValue)
        {
            if (Has(key))
                return GetBool(key);
            return defaultValue;
        }

        public bool GetBool(string key)
        {
            return P31Prefs.getBool(key);
        }

        public float GetFloat(string key, float defaultValue)
        {
            if (Has(key))
                return GetFloat(key);
            return defaultValue;
        }

        public float GetFloat(string key)
        {
            return P31Prefs.getFloat(key);
        }

        public int GetInt(string key, int defaultValue)
        {
            if (Has(key))
                return GetInt(key);
            return defaultValue;
        }

        public int GetInt(string key)
        {
            return P31Prefs.getInt(key);
        }

        public T GetObject<T>(string key, T defaultValue)
        {
            if (Has(key))
            {
                string json = GetString(key);
                if (!string.IsNullOrEmpty(json))
                    return JsonUtility.FromJson<T>(json);
            }
            return defaultValue;
        }

        public T GetObject<T>(string key)
        {
            if (Has(key))
            {
                string json = GetString(key);
                if (!string.IsNullOrEmpty(json))
                    return JsonUtility.FromJson<T>(json);
            }
            return default(T);
        }
        #endregion

        #region Setter
        public void SetLong(string key, long value)
        {
            SetString(key, value.ToString());
        }

        public void SetString(string key, string value)
        {
            P31Prefs.setString(key, value);
        }

        public void SetBool(string key, bool value)
        {
            P31Prefs.setBool(key, value);
        }

        public void SetFloat(string key, float value)
        {
            P31Prefs.setFloat(key, value);
        }

        public void SetInt(string key, int value)
        {
            P31Prefs.setInt(key, value);
        }

        public void SetObject<T>(string key, T value)
        {
            string json = JsonUtility.ToJson(value);
            SetString(key, json);
        }

        #endregion

        /// <summary>
        /// Clear all DataService entries.
        /// </summary>
        public void Clear()
        {
            P31Prefs.removeAll();
        }

        /// <summary>
        /// Load all DataService entries. (For Mock)
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Deletes the key.
        /// </summary>
        public void Delete(string key)
        {
            P31Prefs.removeObjectForKey(key);
        }

        /// <summary>
        /// Checks if a value is stored at the given key.
        /// </summary>
        public bool Has(string key)
        {
            return P31Prefs.hasKey(key);
        }

        /// <summary>
        /// Saves the DataService.
        /// </summary>
        public void Save()
        {
            P31Prefs.synchronize();
        }
    }
}
#endif
