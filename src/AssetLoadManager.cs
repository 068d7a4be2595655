using System;
using UnityEngine;

/// <summary>
/// Loads assets from the game's bundles: bundle "ui/texture/items.bundle" is the Resources folder
/// "ui/texture/items". Missing art loads as a blank placeholder.
/// </summary>
public static class AssetLoadManager
{
    public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundlePath, string assetName, Type type)
    {
        return new AssetBundleLoadAssetOperation(Resources.Load(Folder(bundlePath) + "/" + assetName, type));
    }

    public static T LoadAsset<T>(string bundlePath, string assetName) where T : UnityEngine.Object
    {
        return Resources.Load<T>(Folder(bundlePath) + "/" + assetName);
    }

    /// <summary>
    /// A folder bundle holds nothing open, so there is nothing to release.
    /// </summary>
    public static void UnLoadAssetBundle(string bundlePath)
    {
    }

    static string Folder(string bundlePath)
    {
        return bundlePath.EndsWith(".bundle") ? bundlePath.Substring(0, bundlePath.Length - 7) : bundlePath;
    }
}
