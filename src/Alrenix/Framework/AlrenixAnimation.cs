using UnityEngine;

namespace Alrenix.Framework
{
    /// <summary>
    /// Base of the UI animations a menu screen plays in and out.
    /// </summary>
    public abstract class AlrenixAnimation : MonoBehaviour
    {
        public abstract void DoAnimate();
        public abstract void DoAnimateBackwardsWithoutDelay();
        public abstract void DoAnimateBackwardsWithNewDelay(float delay);
    }
}
