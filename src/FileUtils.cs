using System.IO;

public static class FileUtils
{
    /// <summary>
    /// Joins path parts with single slashes, so it serves local paths and URLs alike.
    /// </summary>
    public static string CombinePath(string root, params string[] parts)
    {
        var result = root ?? string.Empty;
        foreach (var part in parts)
        {
            if (string.IsNullOrEmpty(part)) continue;
            result = result.Length == 0 ? part : result.TrimEnd('/', '\\') + "/" + part.TrimStart('/', '\\');
        }
        return result;
    }

    /// <summary>
    /// 0 when the file does not exist.
    /// </summary>
    public static long GetLocalFileSize(string path)
    {
        var info = new FileInfo(path);
        return info.Exists ? info.Length : 0;
    }

    public static bool IsURL(string path)
    {
        return path != null && (path.StartsWith("http://") || path.StartsWith("https://"));
    }

    /// <summary>
    /// Keeps downloaded files out of the device's cloud backup; only iOS has such a flag, so
    /// here it changes nothing.
    /// </summary>
    public static void SetNoBackupFlag(string path)
    {
    }
}
