using System;
using UnityEngine;

public static class ResourceManager
{
    /// <summary>
    /// The non-empty lines of the text asset at path, or none when it is missing.
    /// </summary>
    public static string[] LoadTxtFile(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            return new string[0];
        }
        return asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
