using System;
using System.Collections.Generic;

/// <summary>
/// Hands out the config loaders: one per loader type, created and loaded on its first Get, so field and
/// static initialisers may ask for it.
/// </summary>
public static class ConfigManager
{
    private static Dictionary<Type, ConfigLoaderBase> m_loaders = new Dictionary<Type, ConfigLoaderBase>();

    public static T Get<T>() where T : ConfigLoaderBase, new()
    {
        ConfigLoaderBase loader;
        if (!m_loaders.TryGetValue(typeof(T), out loader))
        {
            loader = new T();
            m_loaders.Add(typeof(T), loader);
            loader.Load();
        }
        return (T)loader;
    }
}
