/*
 * Forwards each of the three animation calls to every animator in multiAnimations, in array order,
 * so several animators act as one. The class keeps no state apart from that list.
 */
using System;

namespace Alrenix.Framework
{
    /// <summary>
    /// Plays several animators together.
    /// </summary>
    public class AlrenixAnimationActivator : AlrenixAnimation
    {
        [Serializable]
        public class MultiAnimation
        {
            public AlrenixAnimator animator;
        }

        /// <summary>
        /// An empty array makes each call do nothing. A null array, entry or animator throws when
        /// the loop reaches it.
        /// </summary>
        public MultiAnimation[] multiAnimations;

        public override void DoAnimate()
        {
            foreach (MultiAnimation m in multiAnimations)
            {
                m.animator.DoAnimate();
            }
        }

        public override void DoAnimateBackwardsWithoutDelay()
        {
            foreach (MultiAnimation m in multiAnimations)
            {
                m.animator.DoAnimateBackwardsWithoutDelay();
            }
        }

        public override void DoAnimateBackwardsWithNewDelay(float delay)
        {
            foreach (MultiAnimation m in multiAnimations)
            {
                m.animator.DoAnimateBackwardsWithNewDelay(delay);
            }
        }
    }
}
