/*
 * Implements IDataService with bodies that keep nothing. Every setter, Delete, Clear and Save
 * returns without effect, and every getter returns a fixed value whatever the key or default.
 */
namespace Acme.Cloud.DataService
{
public class AndroidDataService : IDataService
        {
            public long GetLong(string key, long defaultValue)
            {
                return 0L;
            }
   
            public long GetLong(string key)
            {
                return 0L;
            }
   
            public void SetLong(string key, long value)
            {
            }
   
            public void SetString(string key, string value)
            {
            }
   
            public void SetObject<T>(string key, T value)
            {
            }
   
            /// <summary>
            /// Returns default(T) even when a default is passed, so defaultValue never reaches the
            /// caller; for reference types the result is null.
            /// </summary>
            public T GetObject<T>(string key, T defaultValue)
            {
                return default(T);
            }
   
            public T GetObject<T>(string key)
            {
                return default(T);
            }
   
            /// <summary>
            /// Has is always false, so a caller that checks Has before reading always takes its
            /// missing-key path.
            /// </summary>
            public bool Has(string key)
            {
                return false;
            }
   
            public void SetBool(string key, bool value)
            {
            }
   
            public int GetInt(string key, int defaultValue)
            {
                return 0;
            }
   
            public int GetInt(string key)
            {
                return 0;
            }
   
            public void Delete(string key)
            {
            }
   
            public void Save()
            {
            }
   
            /// <summary>
            /// The two GetString overloads differ: this one returns an empty string, while the
            /// key-only overload returns null, so callers should test with string.IsNullOrEmpty.
            /// </summary>
            public string GetString(string key, string defaultValue)
            {
                return string.Empty;
            }
   
            public string GetString(string key)
            {
                return null;
            }
   
            /// <summary>
            /// Returns false whatever defaultValue is, just as the numeric getters that take a
            /// default return zero.
            /// </summary>
            public bool GetBool(string key, bool defaultValue)
            {
                return false;
            }
   
            public bool GetBool(string key)
            {
                return false;
            }
   
            public float GetFloat(string key, float defaultValue)
            {
                return 0f;
            }
   
            public float GetFloat(string key)
            {
                return 0f;
            }
   
            public void SetInt(string key, int value)
            {
            }
   
            public void SetFloat(string key, float value)
            {
            }
   
            public void Clear()
            {
            }
        }
}
