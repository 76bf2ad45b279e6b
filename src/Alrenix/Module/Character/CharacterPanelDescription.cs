using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// A panel's unlock description: the target a locked character's requirement asks for.
    /// </summary>
    public class CharacterPanelDescription : MonoBehaviour
    {
        public Text targetsText;

        [System.NonSerialized]
        public int target;

        public string GetMainTargetsText()
        {
            return target > 0 ? target.ToString() : string.Empty;
        }
    }
}
