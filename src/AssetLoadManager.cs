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
        string folder = bundlePath.EndsWith(".bundle") ? bundlePath.Substring(0, bundlePath.Length - 7) : bundlePath;
        return new AssetBundleLoadAssetOperation(Resources.Load(folder + "/" + assetName, type));
    }
}
