/*
 * Fills one character panel: the name text and the unlock target text. Set charName and
 * unlockValue first, then call Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// One character's panel in the select screen's scroll bar.
    /// </summary>
    public class CharacterPanelItem : MonoBehaviour
    {
        public Text nameText;
        public Image Image;
        public GameObject Model;
        public GameObject LikePanel;
        public CharacterPanelDescription description;

        [System.NonSerialized]
        public string charName;

        /// <summary>
        /// Write-only; the value goes to the description's target.
        /// </summary>
        public int unlockValue
        {
            set { description.target = value; }
        }

        public void Init()
        {
            nameText.text = charName;
            // A target of 0 or less shows an empty text.
            description.targetsText.text = description.GetMainTargetsText();
        }
    }
}
