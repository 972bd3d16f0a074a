/*
 * Stores every value in Unity PlayerPrefs, writing each type with the nearest PlayerPrefs type.
 * Ints, floats and strings map directly, bools are saved as the ints 1 and 0, longs as decimal
 * text, and objects as JsonUtility JSON in a string. Each getter reads PlayerPrefs on every call,
 * so Load has nothing to fill and only logs. Save flushes pending writes, and Clear wipes every
 * PlayerPrefs key, including keys this class did not write.
 */
using UnityEngine;

namespace Acme.Cloud.DataService
{
    public class MockDataService : IDataService
    {
        public MockDataService() {}

        #region Getter
        public long GetLong(string key, long defaultValue)
        {
            if (Has(key))
                return GetLong(key);
            return defaultValue;
        }

        /// <summary>
        /// Reads the text written by SetLong and parses it. A missing key or text that is not a
        /// whole number gives 0; for example "42" gives 42 and "4.2" gives 0.
        /// </summary>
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
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public bool GetBool(string key, bool defaultValue)
        {
            // The default is turned into 1 or 0 so that a missing key returns it unchanged. A
            // stored value reads true only when it is exactly 1, so a stored 2 reads false.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key) == 1;
        }

        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public T GetObject<T>(string key, T defaultValue)
        {
            // An absent key or an empty stored string returns the default without calling the JSON
            // parser.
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
            // PlayerPrefs has no long type, so the value is kept as text and GetLong parses it
            // back.
            SetString(key, value.ToString());
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, (value) ? 1 : 0);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void SetObject<T>(string key, T value)
        {
            string json = JsonUtility.ToJson(value);
            // Writes the JSON straight to PlayerPrefs, which has the same effect as SetString.
            PlayerPrefs.SetString(key, json);
        }
        #endregion

        /// <summary>
        /// Clear all DataService entries.
        /// </summary>
        public void Clear()
        {
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Load all DataService entries. (For Mock)
        /// </summary>
        public void Load()
        {
            Debug.Log("Load");
        }

        /// <summary>
        /// Deletes the key.
        /// </summary>
        public void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// Checks if a value is stored at the given key.
        /// </summary>
        public bool Has(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Saves the DataService.
        /// </summary>
        public void Save()
        {
            // PlayerPrefs.Save writes the changes made so far to disk.
            PlayerPrefs.Save();
        }
    }
}
