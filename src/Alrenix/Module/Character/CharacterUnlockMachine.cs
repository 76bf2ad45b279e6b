using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// The unlock sequence: shows the unlocked character for a while; IsActive while it runs.
    /// </summary>
    public class CharacterUnlockMachine : MonoBehaviour
    {
        public static CharacterUnlockMachine Instance;

        public GameObject machinePanel;
        public Text characterNameText;
        public float duration = 2f;

        public bool IsActive { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void Play(CharacterItem character)
        {
            IsActive = true;
            characterNameText.text = character.Name;
            machinePanel.SetActive(true);
            Invoke("Finish", duration);
        }

        /// <summary>
        /// The open character screen is rebuilt so the new character shows unlocked.
        /// </summary>
        void Finish()
        {
            machinePanel.SetActive(false);
            IsActive = false;
            if (CharacterSelectPanel.InstanceExists() && CharacterSelectPanel.Instance.IsAvailable())
            {
                CharacterSelectPanel.Instance.Reload();
            }
        }
    }
}
