// Stand-in for DOTween (DG.Tweening): tweens run on the engine stand-in's frame loop; written from the game's calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, INTERNAL_Custom }

    public class Tweener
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

        internal void Rewind()
        {
            t = 0;
            if (started)
            {
                Goto(0);
            }
            waited = 0;
            playing = backwards = false;
        }

        internal void Play(bool back)
        {
            backwards = back;
            playing = true;
        }

        float Eased() => ease == Ease.INTERNAL_Custom ? curve.Evaluate(t) : t * (2 - t);
    }

    class TweenWait : CustomYieldInstruction
    {
        internal Tweener tween;

        public override bool keepWaiting => !tween.killed && tween.t < 1;
    }
}
