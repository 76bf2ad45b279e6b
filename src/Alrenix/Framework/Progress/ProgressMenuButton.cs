/*
 * Shows the manager's overall percentage through a NumbersUpdate on progressText. It reloads on
 * Start and whenever the object is re-enabled. It passes false as SetNumber's second argument for
 * the first five seconds after Start and true afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Progress
{
    public class ProgressMenuButton : MonoBehaviour
    {
        public Text progressText;

        bool firstTime = true;

        // Use this for initialization
        void Start()
        {
            firstTime = true;
            Reload();
            Invoke("DisableFirstTime", 5);
        }

        private void OnEnable()
        {
            // OnEnable runs before this object's Start, when the manager may not exist yet. Start
            // calls Reload without this check.
            if (ProgressManager.InstanceExists())
                Reload();
        }

        void DisableFirstTime()
        {
            firstTime = false;
        }

        void Reload()
        {
            progressText.GetComponent<Alrenix.Framework.Interface.NumbersUpdate>().SetNumber(ProgressManager.Instance.ProgressPercentage, !firstTime);
        }

        void OnReloadEvent()
        {
            Reload();
        }
    }
}
