/*
 * Base for components that report progress. Each instance computes its value on demand through
 * GetProgress and, if Enabled at Start, registers itself with the ProgressManager singleton, which
 * orders items by SortPriority.
 */
using UnityEngine;

namespace Alrenix.Framework.Progress
{
    public abstract class ProgressItem : MonoBehaviour
    {
        [HideInInspector]
        public int SortPriority;

        [HideInInspector]
        public bool Enabled = true;
        public string ID = "(Unnamed progress item)";        

        public ProgressFraction Progress
        {
            get { return GetProgress(); }
        }

        protected abstract ProgressFraction GetProgress();
        public abstract string GetName { get; }

        private void Start()
        {
            // OnStart runs before the Enabled check, so a subclass can clear Enabled there to skip
            // registration.
            OnStart();

            if(Enabled)
                ProgressManager.Instance.AddProgressItem(this);
        }

        protected virtual void OnStart()
        {

        }
    }
}
