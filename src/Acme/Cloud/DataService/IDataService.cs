namespace Acme.Cloud.DataService
{
    /// <summary>
    /// Key-value store for game data. What a getter without a default returns for a missing key is
    /// up to the implementation.
    /// </summary>
    public interface IDataService
    {
        long GetLong(string key, long defaultValue);
        long GetLong(string key);

        string GetString(string key, string defaultValue);
        string GetString(string key);

        bool GetBool(string key, bool defaultValue);
        bool GetBool(string key);

        float GetFloat(string key, float defaultValue);
        float GetFloat(string key);

        int GetInt(string key, int defaultValue);
        int GetInt(string key);

        T GetObject<T>(string key, T defaultValue);
        T GetObject<T>(string key);

        void SetLong(string key, long value);
        void SetString(string key, string value);
        void SetBool(string key, bool value);
        void SetFloat(string key, float value);
        void SetInt(string key, int value);
        void SetObject<T>(string key, T value);

        bool Has(string key);
        void Delete(string key);
        void Clear();
        void Save();
    }
}
