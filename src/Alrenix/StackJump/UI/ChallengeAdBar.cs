using UnityEngine;

namespace Alrenix.StackJump.UI
{
    /// <summary>
    /// The challenge bar over the banner ad; Activate shows it.
    /// </summary>
    public class ChallengeAdBar : MonoBehaviour
    {
        public static ChallengeAdBar Instance;

        public GameObject bar;

        void Awake()
        {
            Instance = this;
        }

        public void Activate()
        {
            bar.SetActive(true);
        }
    }
}
