// Stand-in for UnityEngine.Events (Unity engine): UnityEvent with runtime listeners and persistent calls (a
// view's bound handlers), UnityAction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<KeyValuePair<Object, string>> m_Persistent = new List<KeyValuePair<Object, string>>();
        protected readonly List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() { return m_Persistent.Count; }
        public string GetPersistentMethodName(int index) { return m_Persistent[index].Value; }
        public Object GetPersistentTarget(int index) { return m_Persistent[index].Key; }
        public void RemoveAllListeners() { m_Calls.Clear(); }

        /// <summary>A call bound in the view: a method by name on the target object (any of its scripts).</summary>
        internal void AddPersistentCall(Object target, string method) { m_Persistent.Add(new KeyValuePair<Object, string>(target, method)); }
        internal void CopyPersistentTo(UnityEventBase other, Func<Object, Object> map)
        {
            foreach (var kv in m_Persistent)
                other.m_Persistent.Add(new KeyValuePair<Object, string>(map(kv.Key), kv.Value));
        }

        protected void InvokeAll(object[] args)
        {
            foreach (var kv in m_Persistent.ToArray())
                InvokePersistent(kv.Key, kv.Value, args);
            foreach (Delegate d in m_Calls.ToArray())
                d.DynamicInvoke(args);
        }

        /// <summary>
        /// A GameObject target is searched only through its components here, taking the first
        /// method of that name whose parameters fit, so a method of the GameObject itself is not
        /// found; Unity stores one target object and method per call and can also pass a fixed
        /// argument set in the Inspector, which this stub never does.
        /// </summary>
        static void InvokePersistent(Object target, string method, object[] args)
        {
            var targets = new List<object>();
            if (target is GameObject go)
                targets.AddRange(go.GetComponents<Component>());
            else if (target != null)
                targets.Add(target);
            foreach (object t in targets)
                foreach (MethodInfo m in t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != method)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 0 && (ps.Length != args.Length || Array.Exists(ps, p => args[p.Position] != null && !p.ParameterType.IsInstanceOfType(args[p.Position]))))
                        continue;
                    try
                    {
                        m.Invoke(t, ps.Length == 0 ? null : args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            Debug.LogError("Persistent call " + method + " not found on " + target);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
    }
}
