// Stand-in for DG.Tweening.ShortcutExtensions (tweening library): the Transform tweens the game starts.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random rnd = new System.Random();

        /// <summary>Scales localScale linearly to (endValue, endValue, endValue).</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.one, to = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => from = target.localScale,
                t => target.localScale = from + (to - from) * t);
        }

        /// <summary>Shakes localRotation through vibrato random angles a second, up to strength degrees, fading
        /// out and ending at the start rotation.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato)
        {
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            var p = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
                p[i] = new Vector3(Rnd(), Rnd(), Rnd()) * (strength * (1f - (float)i / n));
            Quaternion from = Quaternion.identity;
            return new Tweener(target, duration, () => from = target.localRotation, t =>
            {
                float f = t * n;
                int i = Math.Min((int)f, n - 1);
                target.localRotation = from * Quaternion.Euler(p[i] + (p[i + 1] - p[i]) * (f - i));
            });
        }

        static float Rnd() { return (float)rnd.NextDouble() * 2f - 1f; }
    }
}
