using UnityEngine;

namespace Alrenix.Module.Character
{
    // Scene parent of the character select screen's 3D previews.
    public class CharacterHolder : MonoBehaviour
    {
        public static CharacterHolder instance;

        void Awake()
        {
            instance = this;
        }
    }
}
