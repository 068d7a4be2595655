using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of every panel. PanelManager drives it: Init once after the view is created, then on each
/// open Data is set, OnStart runs and Register follows; OnUpdate runs every frame while open;
/// closing runs UnRegister and OnClose, destroying runs Destroy.
/// </summary>
public abstract class UIBase : MonoBehaviour
{
    bool m_inited;
    bool m_open;

    /// <summary>
    /// The list passed to OpenPanel, or null.
    /// </summary>
    public QuickVarList Data { get; internal set; }

    public Transform cacheTransform { get { return transform; } }

    internal bool IsOpen { get { return m_open; } }

    protected virtual void Init() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
    protected virtual void Register() { }
    protected virtual void UnRegister() { }
    protected virtual void OnClose() { }
    protected virtual void Destroy() { }

    /// <summary>
    /// Opening an open panel again runs OnStart with the new data but does not register twice.
    /// </summary>
    internal void Open(QuickVarList data)
    {
        if (!m_inited)
        {
            m_inited = true;
            Init();
        }
        Data = data;
        gameObject.SetActive(true);
        bool wasOpen = m_open;
        m_open = true;
        OnStart();
        if (!wasOpen)
            Register();
    }

    internal void Close()
    {
        if (!m_open)
            return;
        m_open = false;
        UnRegister();
        OnClose();
        gameObject.SetActive(false);
    }

    internal void DestroyPanel()
    {
        Close();
        Destroy();
        UnityEngine.Object.Destroy(gameObject);
    }

    void Update()
    {
        if (m_open)
            OnUpdate();
    }

    protected T ReadManifest<T>(string data) where T : new()
    {
        return ReadManifest<T>(cacheTransform, data);
    }

    /// <summary>
    /// Fills each [UIManifestComment] field of a new T from data ("key:path;key:path", paths relative
    /// to root, "" for root itself) with the component of the field's type, the Transform or the
    /// GameObject found there.
    /// </summary>
    internal static T ReadManifest<T>(Transform root, string data) where T : new()
    {
        T manifest = new T();
        var paths = new Dictionary<string, string>();
        foreach (string pair in (data ?? "").Split(';'))
        {
            int colon = pair.IndexOf(':');
            if (colon > 0)
                paths[pair.Substring(0, colon).Trim()] = pair.Substring(colon + 1).Trim();
        }
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            var key = (UIManifestCommentAttribute)Attribute.GetCustomAttribute(field, typeof(UIManifestCommentAttribute));
            if (key == null)
                continue;
            string path;
            Transform target = paths.TryGetValue(key.comment, out path) ? root.Find(path) : null;
            object value = target == null ? null : field.FieldType == typeof(GameObject) ? target.gameObject : (object)target.GetComponent(field.FieldType);
            if (value == null)
                Debug.LogError(typeof(T).Name + "." + field.Name + ": no " + field.FieldType.Name + " for \"" + key.comment + "\" in " + root.name);
            else
                field.SetValue(manifest, value);
        }
        return manifest;
    }

    protected void SetText(Text text, object value)
    {
        text.text = value == null ? "" : value.ToString();
    }

    protected void SetText(Transform root, string path, string value)
    {
        SetText(root.Find(path).GetComponent<Text>(), value);
    }

    protected void SetActive(GameObject go, bool active)
    {
        UIUtil.SetActive(go, active);
    }

    protected void SetObjectActive(GameObject go, bool active)
    {
        UIUtil.SetActive(go, active);
    }

    protected void SetObjectActive(Transform root, string path, bool active)
    {
        UIUtil.SetActive(root.Find(path).gameObject, active);
    }

    /// <summary>
    /// Binds handler to the TriggerListener on target (added if missing); the handler gets go, or the
    /// listener's object when go is null.
    /// </summary>
    protected void SetButton(Component target, EventTriggerType type, TriggerHandler handler, GameObject go = null)
    {
        TriggerListener listener = target.GetComponent<TriggerListener>();
        if (listener == null)
            listener = target.gameObject.AddComponent<TriggerListener>();
        listener.SetHandler(type, handler, go);
    }

    protected void SetButton(Transform root, string path, EventTriggerType type, TriggerHandler handler)
    {
        SetButton(root.Find(path), type, handler);
    }

    /// <summary>
    /// Shows sprite on the SImage of target (its SetSpriteName).
    /// </summary>
    protected void SetPhoto(Component target, string sprite)
    {
        target.SendMessage("SetSpriteName", sprite);
    }

    protected void SetPhoto(Transform root, string path, string sprite)
    {
        SetPhoto(root.Find(path), sprite);
    }

    /// <summary>
    /// The language pack's text for key, "" when there is none.
    /// </summary>
    protected string GetLanguageText(string key)
    {
        return key == null ? "" : ConfigManager.Get<LanguagePackLoader>().GetConfig(key);
    }

    /// <summary>
    /// Shows the UI label for key in the chosen language (as UITextParse does), else the language
    /// text for key, else the key itself.
    /// </summary>
    protected void SetLangUageText(Text text, string key)
    {
        LanguageChangeCfgLoader labels = ConfigManager.Get<LanguageChangeCfgLoader>();
        int language = PlayerPrefs.GetInt(UITextParse.languageKey);
        string value = key == null ? "" : language == (int)LanguageType.English ? labels.GetEnglish(key) : language == (int)LanguageType.Japanese ? labels.GetJapanese(key) : labels.GetChinese(key);
        if (value == "")
        {
            value = GetLanguageText(key);
        }
        SetText(text, value == "" ? key : value);
    }

    protected T GetTargetComponent<T>(string name) where T : Component
    {
        GameObject go = GetTargetGameObject(name);
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>
    /// The object at a path under the panel, else the first descendant with that name.
    /// </summary>
    protected GameObject GetTargetGameObject(string name)
    {
        Transform t = cacheTransform.Find(name);
        if (t == null)
            t = FindDeep(cacheTransform, name);
        return t == null ? null : t.gameObject;
    }

    static Transform FindDeep(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            Transform found = child.name == name ? child : FindDeep(child, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
