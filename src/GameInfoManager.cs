using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The client config: a JSON object of settings, read from the app's clientConfig and then from the
/// saved copy at client_config_local. The path settings resolve under Application.persistentDataPath.
/// </summary>
public static class GameInfoManager
{
    private static readonly string[] m_pathKeys = { "client_config_local", "server_list_local", "patch_cache", "patch_local" };
    private static readonly string[] m_versionKeys = { "server_list_version", "patch_version", "pack_version" };
    private static Dictionary<string, string> m_attributes = new Dictionary<string, string>();

    public static void Init()
    {
        m_attributes = new Dictionary<string, string>();
    }

    /// <summary>
    /// Reads the settings over the ones already loaded; false if the text is not a JSON object.
    /// </summary>
    public static bool LoadClientConfigLocal(string text)
    {
        Dictionary<string, string> config = Parse(text);
        if (config == null)
        {
            return false;
        }
        foreach (KeyValuePair<string, string> kv in config)
        {
            m_attributes[kv.Key] = kv.Value;
        }
        return true;
    }

    /// <summary>
    /// Takes the remote versions into a ClientConfig and the remote's other settings (urls,
    /// app_version) over the local ones; the local versions stay until the update saves them.
    /// </summary>
    public static ClientConfig LoadClientConfigRemote(string text)
    {
        Dictionary<string, string> config = Parse(text);
        if (config == null)
        {
            return null;
        }
        ClientConfig remote = new ClientConfig();
        string value;
        if (config.TryGetValue("server_list_version", out value))
        {
            int.TryParse(value, out remote.server_list_version);
        }
        if (config.TryGetValue("patch_version", out value))
        {
            int.TryParse(value, out remote.patch_version);
        }
        foreach (KeyValuePair<string, string> kv in config)
        {
            if (System.Array.IndexOf(m_versionKeys, kv.Key) < 0)
            {
                m_attributes[kv.Key] = kv.Value;
            }
        }
        return remote;
    }

    private static Dictionary<string, string> Parse(string text)
    {
        try
        {
            return JsonMapper.ToObject<Dictionary<string, string>>(text);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    /// <summary>
    /// A setting's value, string.Empty if it is not set; path settings come back as full paths.
    /// </summary>
    public static string GetAttibute(string key)
    {
        string value;
        if (key == null || !m_attributes.TryGetValue(key, out value) || value == null)
        {
            return string.Empty;
        }
        if (value.Length > 0 && System.Array.IndexOf(m_pathKeys, key) >= 0)
        {
            return Path.Combine(Application.persistentDataPath, value);
        }
        return value;
    }

    public static bool GetAttibuteBool(string key)
    {
        bool value;
        return bool.TryParse(GetAttibute(key), out value) && value;
    }

    public static int GetAttibuteInt(string key)
    {
        int value;
        int.TryParse(GetAttibute(key), out value);
        return value;
    }

    public static int ServerListVersion
    {
        get { return GetAttibuteInt("server_list_version"); }
        set { m_attributes["server_list_version"] = value.ToString(); }
    }

    public static int PatchVersion
    {
        get { return GetAttibuteInt("patch_version"); }
        set { m_attributes["patch_version"] = value.ToString(); }
    }

    public static int PackVersion
    {
        get { return GetAttibuteInt("pack_version"); }
        set { m_attributes["pack_version"] = value.ToString(); }
    }

    /// <summary>
    /// Writes the settings to client_config_local, which the next start reads over the app's config.
    /// </summary>
    public static void SaveClientConfig()
    {
        string path = GetAttibute("client_config_local");
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonMapper.ToJson(m_attributes));
    }
}
