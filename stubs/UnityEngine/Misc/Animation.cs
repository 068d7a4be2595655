// Stand-in for UnityEngine.Animator and its controller, state and parameter types, AnimationCurve and Keyframe (Unity engine):
// an Animator keeps its parameters and the state each layer was last sent to; a state lasts one second of speed-scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1 }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public struct AnimatorStateInfo
    {
        internal int fullHash, shortHash;
        public float normalizedTime, length;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullHash || h == shortHash; }
    }

    public class Animator : Behaviour
    {
        class State { public int fullHash, shortHash; public float normalized, since; }

        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        float _speed = 1;
        /// <summary>Names of the parameters the controller declares (there is no controller asset here; a view sets them).</summary>
        public string[] declaredParameters = new string[0];
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorCullingMode cullingMode;
        public bool applyRootMotion;

        public bool isInitialized { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>Playback rate; a change keeps each layer's progress so far.</summary>
        public float speed
        {
            get { return _speed; }
            set { foreach (State s in layers.Values) { s.normalized = Progress(s); s.since = Time.time; } _speed = value; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return System.Array.ConvertAll(declaredParameters, n => new AnimatorControllerParameter { name = n }); }
        }

        /// <summary>A 32-bit hash (CRC-32) of the name.</summary>
        public static int StringToHash(string name)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1));
            }
            return (int)~c;
        }

        public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && (bool)v; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        /// <summary>A trigger stays set until the controller would consume it; there is no controller here, so it stays.</summary>
        public void SetTrigger(string name) { values[name] = true; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(stateName, StringToHash(stateName), layer, normalizedTime); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Enter(stateName, StringToHash(stateName), layer, normalizedTimeOffset); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Enter(null, stateHashName, layer, normalizedTimeOffset); }

        void Enter(string name, int hash, int layer, float t)
        {
            int dot = name == null ? -1 : name.LastIndexOf('.');
            layers[layer < 0 ? 0 : layer] = new State { fullHash = hash, shortHash = dot < 0 ? hash : StringToHash(name.Substring(dot + 1)), normalized = float.IsNegativeInfinity(t) ? 0 : t, since = Time.time };
        }

        float Progress(State s) { return s.normalized + (Time.time - s.since) * _speed; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s;
            if (!layers.TryGetValue(layerIndex, out s)) return new AnimatorStateInfo { length = 1 };
            return new AnimatorStateInfo { fullHash = s.fullHash, shortHash = s.shortHash, normalizedTime = Progress(s), length = 1 };
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    }
}
