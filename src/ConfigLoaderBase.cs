using System;
using System.Collections.Generic;
using System.IO;
using MsgPack.Serialization;
using UnityEngine;

/// <summary>
/// Base of the config table loaders. A table is the TextAsset "configbin/&lt;table&gt;" (the bundle's folder),
/// one msgpack array of rows, each a map of member name to value.
/// </summary>
public abstract class ConfigLoaderBase
{
    private bool m_loaded;

    protected abstract void OnLoad();

    protected abstract void OnUnload();

    public void Load()
    {
        if (m_loaded)
            return;
        m_loaded = true;
        OnLoad();
    }

    public void Unload()
    {
        if (!m_loaded)
            return;
        m_loaded = false;
        OnUnload();
    }

    /// <summary>
    /// Hands every row to onRow in file order. A missing table logs an error and gives no rows.
    /// </summary>
    protected void ReadBinary<T>(string table, Action<T> onRow, string bundle = "configbin.bundle")
    {
        TextAsset asset = Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension(bundle) + "/" + table);
        if (asset == null)
        {
            Debug.LogErrorFormat("Config table {0} not found in {1}", table, bundle);
            return;
        }
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        {
            foreach (T row in MessagePackSerializer.Get<List<T>>().Unpack(stream))
                onRow(row);
        }
    }
}
