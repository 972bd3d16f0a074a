using System;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// Unpacks a picture set's archive, whose entries start with the set's alias folder, into the
/// destination root.
/// </summary>
public static class UnZip
{
    public static void unZipFile(string zip, string destRoot, string alias, Action<bool, string> callback)
    {
        bool completed;
        try
        {
            ZipFile.ExtractToDirectory(zip, destRoot, true);
            completed = true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Unzip of " + alias + " failed: " + e.Message);
            completed = false;
        }
        if (callback != null) callback(completed, alias);
    }
}
