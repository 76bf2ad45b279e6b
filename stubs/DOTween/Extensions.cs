// Stand-in for DOTween (DG.Tweening): the shortcut, settings and control extensions the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, setup = () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = Vector3.LerpUnclamped(from, endValue, p);
            } });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// complete is ignored in this stub, so the tweens are killed where they stand; DOTween
        /// with true first sends them to their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Each(target, t => t.killed = true);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        public static Tweener SetEase(this Tweener t, AnimationCurve animCurve)
        {
            t.ease = Ease.INTERNAL_Custom;
            t.curve = animCurve;
            return t;
        }

        public static Tweener SetDelay(this Tweener t, float delay)
        {
            t.delay = delay;
            return t;
        }

        public static Tweener SetAutoKill(this Tweener t, bool autoKillOnCompletion)
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static Tweener Play(this Tweener t)
        {
            t.playing = true;
            return t;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tweener t)
        {
            return new TweenWait { tween = t };
        }
    }
}
