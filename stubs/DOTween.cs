// Stand-in for DOTween (DG.Tweening), which cannot be had here: a small replacement that really
// tweens, in game time, linearly from where the target is to where it is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback done;
        internal bool paused;

        public Tween OnComplete(TweenCallback action)
        {
            done = action;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static void PauseAll() => tweens.ForEach(t => t.paused = true);

        public static void PlayAll() => tweens.ForEach(t => t.paused = false);

        /// <summary>Kills every tween; none completes.</summary>
        public static void Clear() => tweens.Clear();

        internal static Tween To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>A tween whose target is gone is dropped; one that reaches its end completes.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!tweens.Contains(t) || t.paused) continue;
                if (!t.target)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(k);
                if (k < 1) continue;
                tweens.Remove(t);
                t.done?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // The start value is read when the tween is made; DOTween reads it when the tween
            // first plays.
            Vector3 from = target.position;
            return DOTween.To(target, duration, k => target.position = from + (endValue - from) * k);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return DOTween.To(target, duration, k => target.position = new Vector3(target.position.x, from + (endValue - from) * k, target.position.z));
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.To(target.owner, duration, k => target.color = new Color(from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k, from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k));
        }
    }
}
