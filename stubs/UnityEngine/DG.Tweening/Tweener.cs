// Stand-in for DG.Tweening.Tweener (tweening library): a running tween, stepped each frame by a hidden driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed;
        bool started;

        /// <summary>begin takes the start value when the tween first runs; apply sets the value at fraction t (0..1).</summary>
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            TweenDriver.Add(this);
        }

        /// <summary>Advances by dt; false once finished or the target is destroyed.</summary>
        internal bool Step(float dt)
        {
            if (target == null) return false;
            if (!started) { started = true; begin(); }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(t);
            return t < 1f;
        }
    }

    class TweenDriver : MonoBehaviour
    {
        static TweenDriver driver;
        static readonly List<Tweener> active = new List<Tweener>();

        internal static void Add(Tweener t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                driver = go.AddComponent<TweenDriver>();
                active.Clear();
            }
            active.Add(t);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in active.ToArray())
                if (!t.Step(dt)) active.Remove(t);
        }
    }
}
