using UnityEngine;

namespace Alrenix.StackJump.FX
{
    /// <summary>
    /// A perfect landing's effect: restarts the effect object of the streak's tier (the last one
    /// for higher tiers) and hides the others.
    /// </summary>
    public class PerfectJumpParticles : MonoBehaviour
    {
        public GameObject[] tierEffects;

        public void PlayParticles(int tier)
        {
            for (int i = 0; i < tierEffects.Length; i++)
            {
                tierEffects[i].SetActive(false);
                tierEffects[i].SetActive(i == Mathf.Min(tier, tierEffects.Length - 1));
            }
        }
    }
}
