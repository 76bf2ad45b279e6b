/*
 * Scales this object's transform between two vectors over a set time, forwards or backwards. A
 * play first sets the scale to its starting end, then waits out the delay, then eases to the other
 * end. Play sets the shared state (direction, elapsed time, playing flag), and Update advances it
 * each frame until the end is reached. Finish and Reset stop the play and set the scale directly.
 */
using System;
using UnityEngine;

namespace Alrenix.Framework
{
    /// <summary>
    /// Scales its transform from one value to another over duration after startDelay, forwards or backwards.
    /// </summary>
    public class AlrenixAnimator : AlrenixAnimation
    {
        [Serializable]
        public class AnimationWrapper
        {
            public float duration = 0.3f;
            public float startDelay;
            public Vector3 from = Vector3.zero;
            public Vector3 to = Vector3.one;
        }

        public string animationId = string.Empty;
        public AnimationWrapper animationWrapper = new AnimationWrapper();

        bool playing, backwards;
        float elapsed;

        /// <summary>
        /// The time a full play takes in seconds; for example, 0.3 duration plus 0.2 delay gives
        /// 0.5 with the delay and 0.3 without.
        /// </summary>
        public float TotalDuration(bool withDelay)
        {
            return animationWrapper.duration + (withDelay ? animationWrapper.startDelay : 0f);
        }

        public override void DoAnimate()
        {
            Play(false, animationWrapper.startDelay);
        }

        public void DOAnimate()
        {
            DoAnimate();
        }

        public void DoAnimateBackwards()
        {
            Play(true, animationWrapper.startDelay);
        }

        public override void DoAnimateBackwardsWithoutDelay()
        {
            Play(true, 0f);
        }

        public override void DoAnimateBackwardsWithNewDelay(float delay)
        {
            Play(true, delay);
        }

        /// <summary>
        /// Stops at once and sets the scale to the given wrapper's from (toStart) or to value,
        /// whatever the play's direction.
        /// </summary>
        public void FinishAnimation(AnimationWrapper wrapper, bool toStart)
        {
            playing = false;
            Apply(wrapper, toStart ? 0f : 1f);
        }

        public void StopAnimation(Action onStopped)
        {
            playing = false;
        }

        public void ResetAnimation(AnimationWrapper wrapper)
        {
            playing = false;
            Apply(wrapper, 0f);
        }

        void Play(bool reverse, float delay)
        {
            backwards = reverse;
            // Elapsed starts below zero so Update spends the delay counting up to zero before
            // scaling begins.
            elapsed = -delay;
            playing = true;
            // Sets the starting end at once, so the scale holds there during the delay: to when
            // backwards, from otherwise.
            Apply(animationWrapper, backwards ? 1f : 0f);
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed < 0f)
            {
                return;
            }
            // With a zero or negative duration, t is 1 and the scale jumps to the end. Otherwise,
            // for duration 0.3 and elapsed 0.15, t is 0.5.
            float t = animationWrapper.duration > 0f ? Mathf.Clamp01(elapsed / animationWrapper.duration) : 1f;
            Apply(animationWrapper, backwards ? 1f - t : t);
            // Playing ends on the frame where t reaches 1; that frame has already applied the
            // exact end value.
            playing = t < 1f;
        }

        void Apply(AnimationWrapper wrapper, float t)
        {
            transform.localScale = Vector3.Lerp(wrapper.from, wrapper.to, t);
        }
    }
}
