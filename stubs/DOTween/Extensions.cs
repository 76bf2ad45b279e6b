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

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Each(target, t =>
            {
                if (complete)
                {
                    t.Goto(1);
                }
                t.killed = true;
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.ease = Ease.INTERNAL_Custom;
            t.curve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait { tween = t };
        }
    }
}
