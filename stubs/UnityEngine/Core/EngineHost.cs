// Stand-in for the Unity player's loop (Unity engine): the scene's objects, the script messages in Unity's order,
// and the frame that the host (stubs/Player, tests) runs. Not a Unity API: the host's side of the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Game seconds that one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Raised after each frame's scripts have run (tweens and other drivers may hook it).</summary>
        public static event Action FrameEnded;

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static IEnumerable<GameObject> AllGameObjects() { return s_Objects.ToArray(); }
        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject o in s_Objects)
            {
                if (o == go) return i;
                if (o.transform.parent == null) i++;
            }
            return -1;
        }
        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null)
                    yield return go;
        }

        /// <summary>Destroys every object and restarts the clock (a new run in the same process, e.g. tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots())
                DestroyNow(go);
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            QuitRequested = false;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
                    {
                        m = mi;
                        if (mi.GetParameters().Length == 0)
                            break;
                    }
            s_Methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a script message by name; exceptions are logged as Unity logs them.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg, bool required)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null)
            {
                if (required)
                    Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
        internal static void Send(MonoBehaviour mb, string name, object arg) { Call(mb, name, arg, false); }

        static void Message(Behaviour b, string name)
        {
            if (b is MonoBehaviour mb)
            {
                object r = Call(mb, name, null, false);
                if (r is System.Collections.IEnumerator e && name == "Start")
                    mb.StartCoroutine(e);
            }
        }

        /// <summary>Awake (once) and OnEnable for a component that became active and enabled.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || c.m_Destroyed)
                return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Message(b, "Awake");
                if (c.m_Destroyed || !c.gameObject.activeInHierarchy)
                    return;
            }
            if (b.enabled && !b.m_Running)
            {
                b.m_Running = true;
                Message(b, "OnEnable");
            }
        }

        internal static void Deactivate(Behaviour b, bool objectInactive)
        {
            if (objectInactive && b is MonoBehaviour mb)
                mb.StopAllCoroutines();
            if (!b.m_Running)
                return;
            b.m_Running = false;
            Message(b, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_IsAsset)
                return;
            bool now = go.activeInHierarchy;
            if (now == wasActive)
                return;
            Walk(go, now);
        }
        static void Walk(GameObject go, bool active)
        {
            if (!go.m_ActiveSelf)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (active)
                    Activate(c);
                else if (c is Behaviour b)
                    Deactivate(b, true);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Walk(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray())
                    DestroyComponent(c);
                go.transform.parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    DestroyNow(c.gameObject);
                else
                {
                    DestroyComponent(c);
                    c.gameObject.m_Components.Remove(c);
                }
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }
        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Deactivate(b, true);
                if (b.m_Awoken)
                    Message(b, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is MonoBehaviour mb && mb.m_Running)
                            list.Add(mb);
            return list;
        }

        static void RunCoroutines(List<MonoBehaviour> behaviours, bool endOfFrame)
        {
            foreach (MonoBehaviour mb in behaviours)
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                    if (!co.Done && co.Ready(endOfFrame))
                        co.Step();
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Step()
        {
            // Time moves by the fixed FrameTime each frame in this stub, whereas Unity's
            // Time.deltaTime follows the real time each frame took.
            Time.Advance(FrameTime);
            List<MonoBehaviour> behaviours = Running();
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.m_Started && mb.m_Running)
                {
                    mb.m_Started = true;
                    Message(mb, "Start");
                }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame, as many times as the fixed timestep fits into the elapsed time.
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_Running && mb.m_Started)
                    Message(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_Running && mb.m_Started)
                    Message(mb, "Update");
            behaviours = Running();
            RunCoroutines(behaviours, false);
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_Running && mb.m_Started)
                    Message(mb, "LateUpdate");
            FrameEnded?.Invoke();
            RunCoroutines(Running(), true);
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                if (s_DestroyQueue[i].Value > Time.time)
                    continue;
                Object o = s_DestroyQueue[i].Key;
                s_DestroyQueue.RemoveAt(i--);
                DestroyNow(o);
            }
            Input.EndFrame();
        }
    }
}
