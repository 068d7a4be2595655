using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens panels by name. A panel's view is Resources "UI/&lt;name&gt;", created once under the UI root's
/// child for its layer and named after the panel; closing hides it, destroying removes it. Opening
/// and closing raise OpenPanelEvent and ClosePanelEvent with the name.
/// </summary>
public static class PanelManager
{
    static readonly Dictionary<string, UIBase> m_panels = new Dictionary<string, UIBase>();
    static readonly List<UIBase> m_hidden = new List<UIBase>();
    static Transform m_root;
    static Camera m_camera;

    /// <summary>
    /// The UI root ("UIRoot", with a child per UILAYER and the "_UICamera"), made on first use.
    /// </summary>
    public static Transform cachePanelMgrTransform
    {
        get { return Root(); }
    }

    public static Camera uiCamera
    {
        get
        {
            Root();
            return m_camera;
        }
    }

    static Transform Root()
    {
        if (m_root == null)
        {
            GameObject root = new GameObject("UIRoot");
            Object.DontDestroyOnLoad(root);
            m_root = root.transform;
            // The UI canvas, scaled to the screen's aspect.
            root.AddComponent<Canvas>();
            root.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            root.AddComponent<UnityEngine.UI.CanvasScaler>();
            root.AddComponent<CanvasMatchByHW>();
            GameObject cam = new GameObject("_UICamera");
            cam.transform.SetParent(m_root, false);
            m_camera = cam.AddComponent<Camera>();
            // The UI camera is fitted to the screen's aspect, orthographic size and field of view.
            cam.AddComponent<UICameraScale>();
            cam.AddComponent<CamerafieldOfView>();
            foreach (string layer in System.Enum.GetNames(typeof(UILAYER)))
                new GameObject(layer).transform.SetParent(m_root, false);
        }
        return m_root;
    }

    /// <summary>
    /// Opens with a one-int Data list, kept by the panel.
    /// </summary>
    public static UIBase OpenPanel(string name, UILAYER layer, int data)
    {
        QuickVarList list = QuickVarList.Get();
        list.AddInt(data);
        return OpenPanel(name, layer, list);
    }

    /// <summary>
    /// Shows the panel with data as its Data; null (with an error logged) when its view is missing.
    /// </summary>
    public static UIBase OpenPanel(string name, UILAYER layer = UILAYER.NORMAL, QuickVarList data = null)
    {
        UIBase panel = GetPanel(name);
        if (panel == null)
        {
            GameObject view = Resources.Load<GameObject>("UI/" + name);
            if (view == null)
            {
                Debug.LogError("Panel view UI/" + name + " is missing");
                return null;
            }
            GameObject go = Object.Instantiate(view, Root().Find(layer.ToString()), false);
            go.name = name;
            panel = go.GetComponent<UIBase>();
            if (panel == null)
            {
                Debug.LogError("Panel view UI/" + name + " has no UIBase");
                Object.Destroy(go);
                return null;
            }
            m_panels[name] = panel;
        }
        panel.transform.SetAsLastSibling();
        panel.Open(data);
        RaisePanelEvent(GameEventTypes.OpenPanelEvent, name);
        return panel;
    }

    public static T OpenPanel<T>(string name, UILAYER layer = UILAYER.NORMAL) where T : UIBase
    {
        return OpenPanel(name, layer) as T;
    }

    public static UIBase GetPanel(string name)
    {
        UIBase panel;
        return m_panels.TryGetValue(name, out panel) && panel != null ? panel : null;
    }

    public static T GetPanel<T>(string name) where T : UIBase
    {
        return GetPanel(name) as T;
    }

    public static bool IsOpen(string name)
    {
        UIBase panel = GetPanel(name);
        return panel != null && panel.IsOpen;
    }

    /// <summary>
    /// Hides an open panel; with destroy the panel is destroyed as well.
    /// </summary>
    public static void ClosePanel(string name, bool destroy = false)
    {
        if (IsOpen(name))
        {
            GetPanel(name).Close();
            RaisePanelEvent(GameEventTypes.ClosePanelEvent, name);
        }
        if (destroy)
            DestroyPanel(name);
    }

    public static void TurnPanel(string name, bool open)
    {
        if (open)
            OpenPanel(name);
        else
            ClosePanel(name);
    }

    public static void DestroyPanel(string name)
    {
        ClosePanel(name);
        UIBase panel = GetPanel(name);
        m_panels.Remove(name);
        if (panel != null)
            panel.DestroyPanel();
    }

    /// <summary>
    /// Hides the open panels without closing them, until ShowAllPanel.
    /// </summary>
    public static void HideAllPanel()
    {
        foreach (UIBase panel in m_panels.Values)
            if (panel != null && panel.IsOpen && panel.gameObject.activeSelf)
            {
                panel.gameObject.SetActive(false);
                m_hidden.Add(panel);
            }
    }

    public static void ShowAllPanel()
    {
        foreach (UIBase panel in m_hidden)
            if (panel != null && panel.IsOpen)
                panel.gameObject.SetActive(true);
        m_hidden.Clear();
    }

    static void RaisePanelEvent(GameEventTypes type, string name)
    {
        using (QuickVarList args = QuickVarList.Get())
        {
            args.AddString(name);
            GameEventManager.RaiseEvent(type, args);
        }
    }
}
