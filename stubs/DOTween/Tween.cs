// Stand-in for DOTween (DG.Tweening): tweens run on the engine stand-in's frame loop; written from the game's calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, INTERNAL_Custom }

    public abstract class Tween
    {
        internal object id, target;
        internal float duration, delay, waited, t;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool autoKill = true, playing = true, backwards, started, killed;
        internal Func<Action<float>> setup;
        internal Action<float> apply;

        internal void Step(float dt)
        {
            if (!playing || killed)
            {
                return;
            }
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            if (!backwards && waited < delay)
            {
                waited += dt;
                if (waited < delay)
                {
                    return;
                }
                dt = waited - delay;
                waited = delay;
            }
            Goto(duration > 0 ? t + (backwards ? -dt : dt) / duration : (backwards ? 0 : 1));
            if (backwards ? t <= 0 : t >= 1)
            {
                playing = false;
                killed = autoKill && !backwards;
            }
        }

        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                apply = setup();
            }
            t = Mathf.Clamp01(to);
            apply(Eased());
        }

        internal void Restart(bool includeDelay)
        {
            Goto(0);
            waited = includeDelay ? 0 : delay;
            backwards = false;
            playing = true;
        }

        internal void Rewind(bool includeDelay)
        {
            t = 0;
            if (started)
            {
                Goto(0);
            }
            waited = includeDelay ? 0 : delay;
            playing = backwards = false;
        }

        internal void Play(bool back)
        {
            backwards = back;
            playing = true;
        }

        float Eased()
        {
            float x = t;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InQuad: return x * x;
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                case Ease.InBack: return x * x * (2.70158f * x - 1.70158f);
                case Ease.OutBack: x -= 1; return 1 + x * x * (2.70158f * x + 1.70158f);
                case Ease.INTERNAL_Custom: return curve.Evaluate(x);
                default: return x * (2 - x);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    class TweenWait : CustomYieldInstruction
    {
        internal Tween tween;

        public override bool keepWaiting => !tween.killed && tween.t < 1;
    }
}
