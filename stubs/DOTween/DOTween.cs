// Stand-in for DOTween (DG.Tweening): the shortcut tweens that the game's scripts call. Tweens
// really run, frame by frame, on the engine's tick, with DOTween's default OutQuad easing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();

        readonly UnityEngine.Object target;
        readonly Action<float> apply;
        readonly float duration;
        float elapsed;
        bool unscaled, killed;
        TweenCallback onComplete;

        static Tweener() { Host.Ticked += Tick; }

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>True runs the tween on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

        static void Tick(float scaled, float unscaledDelta)
        {
            foreach (Tweener t in running.ToArray())
            {
                if (t.killed) continue;
                if (!t.target) { Kill(t); continue; }
                t.elapsed += t.unscaled ? unscaledDelta : scaled;
                float k = t.duration <= 0 ? 1f : Math.Min(1f, t.elapsed / t.duration);
                t.apply(k * (2f - k));
                if (k < 1f) continue;
                Kill(t);
                if (t.onComplete != null) t.onComplete();
            }
        }

        static void Kill(Tweener t)
        {
            t.killed = true;
            running.Remove(t);
        }

        internal static int KillAll(UnityEngine.Object target)
        {
            List<Tweener> list = running.FindAll(t => t.target == target);
            list.ForEach(Kill);
            return list.Count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // The start value is read here, when the tween is made, in this and in each shortcut
            // below. DOTween reads it when the tween starts up on its first update, so DOTween
            // would start from a value set in between, where this stub overwrites it.
            Vector3 from = target.localScale;
            return new Tweener(target, duration, k => target.localScale = from + (endValue - from) * k);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return new Tweener(target, duration, k => target.localPosition = from + (endValue - from) * k);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return new Tweener(target, duration, k =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(from + (endValue - from) * k, p.y, p.z);
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return new Tweener(target, duration, k => target.alpha = from + (endValue - from) * k);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tweener(target, duration, k =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * k);
            });
        }

        /// <summary>Stops every tween on the target where it stands, without completing it.</summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes an optional complete flag that first sends tweens to
            // their end values; this stub has no such argument.
            return Tweener.KillAll(target);
        }
    }
}
