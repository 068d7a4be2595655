// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle (Unity engine): assets read from the Resources
// folder beside the program. Text is a file, a prefab is a <path>.prefab.json view, art is a blank named placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", "" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>The Resources folder: beside the program unless the host sets it.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static Object LoadFrom(string folder, string path, Type type)
        {
            string key = folder + "|" + path + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out Object cached) && cached != null)
                return cached;
            Object asset = null;
            string file = Path.Combine(folder, path);
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(Transform))
            {
                if (File.Exists(file + ".prefab.json"))
                    asset = Prefab.Load(file + ".prefab.json", Path.GetFileName(path));
                if (asset != null && type == typeof(Transform))
                    asset = ((GameObject)asset).transform;
            }
            if (asset == null && (type == typeof(TextAsset) || type == typeof(Object)))
            {
                foreach (string ext in s_TextExtensions)
                    if (File.Exists(file + ext))
                    {
                        asset = new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
                        break;
                    }
            }
            if (asset == null && type != typeof(Object) && type != typeof(TextAsset) && !typeof(GameObject).IsAssignableFrom(type)
                && !typeof(Component).IsAssignableFrom(type) && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
            }
            if (asset != null)
                s_Cache[key] = asset;
            return asset;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return LoadFrom(root, path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    /// <summary>A bundle is a folder of asset files laid out like the Resources folder.</summary>
    public class AssetBundle : Object
    {
        string m_Folder;

        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { m_Folder = path, name = Path.GetFileName(path) } : null;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            r.Complete();
            return r;
        }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type) { return Resources.LoadFrom(m_Folder, name, type); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest { asset = LoadAsset(name, type) };
            r.Complete();
            return r;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}
