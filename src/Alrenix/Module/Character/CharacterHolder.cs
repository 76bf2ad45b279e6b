using UnityEngine;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// Scene parent of the character select screen's 3D previews.
    /// </summary>
    public class CharacterHolder : MonoBehaviour
    {
        public static CharacterHolder instance;

        void Awake()
        {
            instance = this;
        }
    }
}
