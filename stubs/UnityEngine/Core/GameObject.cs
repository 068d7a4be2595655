// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        internal GameObject(string name, bool asset, Type[] components = null, bool rect = false)
        {
            this.name = name;
            m_IsAsset = asset;
            bool wantRect = rect || (components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0);
            m_Transform = wantRect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            if (!asset)
                EngineHost.Register(this);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t))
                        AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            EngineHost.HierarchyActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            c.name = name;
            m_Components.Add(c);
        }

        /// <summary>Turns the plain Transform into a RectTransform (a view's object that lists one).</summary>
        internal RectTransform MakeRect()
        {
            if (m_Transform is RectTransform r)
                return r;
            r = new RectTransform();
            m_Transform.CopyTo(r);
            m_Components[m_Components.IndexOf(m_Transform)] = r;
            r.m_GameObject = this;
            r.name = name;
            m_Transform = r;
            return r;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? MakeRect() : m_Transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            SerializedDefaults(c);
            if (!m_IsAsset && activeInHierarchy)
                EngineHost.Activate(c);
            return c;
        }

        /// <summary>Unity's serializer leaves no serialized string, array, list or plain class field null.</summary>
        static void SerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetValue(c) != null || !f.IsPublic && !Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "SerializeField"))
                        continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                        f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type && !c.m_Destroyed)
                    return c;
            return null;
        }
        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }
        public Component[] GetComponents(Type type)
        {
            return m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.m_IsAsset)
                return;
            found.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.m_Children.ToArray())
                Collect(child.gameObject, type, includeInactive, found);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
                found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb)
                    EngineHost.Send(mb, methodName, value);
        }

        /// <summary>Finds an active object by name or by a path from a root ("Canvas/Panel/Button").</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineHost.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (slash < 0)
                {
                    if (go.name == path && (name[0] != '/' || go.transform.parent == null))
                        return go;
                }
                else if (go.transform.parent == null && go.name == first)
                {
                    Transform t = go.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in EngineHost.AllGameObjects())
                if (go.activeInHierarchy && go.tag == tag)
                    found.Add(go);
            return found.ToArray();
        }
    }
}
