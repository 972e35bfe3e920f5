// Stand-in for DOTween (DG.Tweening): linear tweens on the engine stand-in's frame clock, with
// only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal Action reverse;
        internal TweenCallback onComplete;

        /// <summary>
        /// Starts at the given value, at once, and goes to the current one.
        /// </summary>
        public Tweener From()
        {
            reverse();
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> _tweens = new List<Tweener>();

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = get();
            Tweener t = new Tweener { target = target, duration = duration };
            t.apply = k => set(lerp(start, end, k));
            t.reverse = () =>
            {
                T now = get();
                start = end;
                end = now;
                set(start);
            };
            _tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Advances every tween; one whose target is destroyed is dropped, one that ends calls
        /// OnComplete.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Tweener t in _tweens.ToList())
            {
                if (t.target == null)
                {
                    _tweens.Remove(t);
                    continue;
                }
                t.elapsed += dt;
                float k = t.duration > 0f ? Math.Min(1f, t.elapsed / t.duration) : 1f;
                t.apply(k);
                if (k >= 1f)
                {
                    _tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }
    }
}
