using System.Collections;
using UnityEngine;

/// <summary>
/// The load of one asset from a bundle, polled with IsDone or yielded in a coroutine.
/// </summary>
public class AssetBundleLoadAssetOperation : IEnumerator
{
    readonly Object m_asset;

    public AssetBundleLoadAssetOperation(Object asset)
    {
        m_asset = asset;
    }

    public object Current { get { return null; } }

    /// <summary>
    /// Bundles are folders here, so the asset is read when the operation is made.
    /// </summary>
    public bool IsDone()
    {
        return true;
    }

    public T GetAsset<T>() where T : Object
    {
        return m_asset as T;
    }

    public bool MoveNext()
    {
        return !IsDone();
    }

    public void Reset()
    {
    }
}
