using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// One playable character; Model is its player prefab. With UnlockRequirement it unlocks once
    /// the stat named Statistic reaches Value.
    /// </summary>
    [CreateAssetMenu(fileName = "Character1", menuName = "Alrenix Template/Character")]
    public class CharacterItem : ScriptableObject
    {
        public int ID;
        public string Name;
        public int CategoryInt;
        public GameObject Model;
        public Sprite PreviewImage;
        public string DescriptionTermData = string.Empty;

        [Header("Unlock Requirement")]
        public bool UnlockRequirement;
        public string Statistic;
        public int Value;

        public Sprite GetPreviewImage()
        {
            return PreviewImage ? PreviewImage : CharacterManager.Instance.CharacterSettings.DefaultPreviewImage;
        }

        /// <summary>
        /// The description term may hold {0} for the target value.
        /// </summary>
        public void SetUnlockDescription(ref Localize l)
        {
            l.SetTerm(DescriptionTermData);
            Text text = l.GetComponent<Text>();
            text.text = text.text.Replace("{0}", Value.ToString());
        }
    }
}
