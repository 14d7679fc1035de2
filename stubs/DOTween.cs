// Stand-in for DOTween (namespace DG.Tweening): tweens move their value each frame in scaled
// time, loop, and call OnComplete at their end. Kill on a null tween does nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Func<float> getter;
        internal Action<float> setter;
        internal float endValue, duration, elapsed, from, to;
        internal bool relative, started, killed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal TweenCallback onComplete;

        /// <summary>Returns true once the tween is over.</summary>
        internal bool Advance(float deltaTime)
        {
            if (killed) return true;
            if (!started)
            {
                started = true;
                from = getter();
                to = relative ? from + endValue : endValue;
            }
            elapsed += deltaTime;
            while (elapsed >= duration && (loops < 0 || loopsDone < loops))
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    setter(loopType == LoopType.Yoyo && loopsDone % 2 == 0 ? from : to);
                    if (onComplete != null) onComplete();
                    return true;
                }
                elapsed -= duration;
                if (duration <= 0f) break;
            }
            float t = duration <= 0f ? 1f : elapsed / duration;
            bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
            setter(back ? to + (from - to) * t : from + (to - from) * t);
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.Advance(deltaTime)) tweens.Remove(t);
        }

        internal static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tweener t = new Tweener { getter = getter, setter = setter, endValue = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Only marks the tween, which is dropped at its next update without OnComplete; unlike
        /// DOTween's Kill, this stub has no complete argument, which DOTween uses to send the tween
        /// to its end first.
        /// </summary>
        public static void Kill(this Tween t)
        {
            if (t != null) t.killed = true;
        }
    }
}
