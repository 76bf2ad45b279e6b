/*
 * Asset holding the character roster and its configuration: the character list, defaults,
 * categories, fixed initial unlock order, progress, price and a debug flag. It also provides
 * lookups over them. Categories are addressed by array index, and characters are found by linear
 * search on their ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Module.Character
{
    [CreateAssetMenu(fileName = "CharacterSettings1", menuName = "Alrenix Template/Character Settings")]
    public class CharacterSettings : ScriptableObject
    {
        public Alrenix.Framework.Stats.StatsData StatsData;

        [Header("List of characters")]
        public List<CharacterItem> Characters;

        [Header("Default Character")]
        public CharacterItem[] DefaultCharacters;

        public Sprite DefaultPreviewImage;
        public GameObject DefaultTrailParticles;
        public GameObject DefaultDeathParticles;

        [Header("Special Characters")]
        public CharacterItem LikeToUnlockCharacter;
        public Sprite HiddenCharacterPreview;
        public Color HiddenCharacterColor;

        /// <summary>
        /// Per-category settings. The panel indexes Categories with a character's CategoryInt.
        /// </summary>
        [Serializable]
        public struct CharacterCategory
        {
            public List<CharacterItem> Characters;
            public string Name;
            public Color Color;
            public Sprite Image;
            /// <summary>
            /// When set, locked characters in this category show HiddenCharacterPreview when
            /// sprites are used.
            /// </summary>
            public bool HideLockedCharacters;
            public bool IncludeInUnlockingMachine;
            public string CategoryTermName;
        }

        [Header("CharacterCategories")]
        public CharacterCategory[] Categories;

        //Initial unlocking
        public int InitialFixedUnlockOrderCount;
        public int[] InitialFixedUnlockOrderInt;
        public string[] InitialFixedUnlockOrder;

        //Progress
        [Header("Progress")]
        public bool IncludeInProgress;
        public int ProgressSortPriority;

        //Price
        [Header("Price")]
        public Alrenix.Framework.Inventory.Price.PriceItem PriceItem;

        //Debug Flags
        [Header("Debug Flags")]
        public bool UnlockAll;

        /// <summary>
        /// Linear search that logs each hit. Returns null when no character has the ID.
        /// </summary>
        public CharacterItem GetCharacterFromID(int id)
        {
            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].ID == id)
                {
                    Debug.Log("charid " + id + " name " + Characters[i].Name);
                    return Characters[i];
                }
            }


            return null;


        }

        /// <summary>
        /// No bounds check, so id must be a valid Categories index.
        /// </summary>
        public CharacterCategory GetCategoryFromID(int id)
        {
            return Categories[id];
        }

        public string[] GetCategoryNames()
        {
            string[] categoryNames = new string[Categories.Length];

            for (int i = 0; i < Categories.Length; i++)
            {
                categoryNames[i] = Categories[i].Name;
            }

            return categoryNames;
        }

        public string[] GetCategoryTermNames()
        {
            string[] categoryNames = new string[Categories.Length];

            for (int i = 0; i < Categories.Length; i++)
            {
                categoryNames[i] = Categories[i].CategoryTermName;
            }

            return categoryNames;
        }

        /// <summary>
        /// Keeps one entry per category at the same index. Categories excluded from the unlocking
        /// machine get a "(Do not use)/" prefix rather than being dropped.
        /// </summary>
        public string[] GetUnlockCategoryNames()
        {
            string[] categoryNames = new string[Categories.Length];

            for (int i = 0; i < Categories.Length; i++)
            {
                if (Categories[i].IncludeInUnlockingMachine)
                {
                    categoryNames[i] = Categories[i].Name;
                }
                else
                {
                    categoryNames[i] = "(Do not use)/" + Categories[i].Name;
                }
            }

            return categoryNames;
        }

        /// <summary>
        /// Returns the smallest positive ID not yet used. On each clash, the scan restarts from the
        /// first character with the next ID. For example, IDs 1, 2 and 4 return 3 after three
        /// passes.
        /// </summary>
        public int GetFreshID()
        {
            int id = 1;

            for (int i = 0; i < Characters.Count; i++)
            {
                if (Characters[i].ID == id)
                {
                    i = -1;
                    id++;
                }
            }


            return id;
        }

        /// <summary>
        /// Compares references, not IDs.
        /// </summary>
        public bool IsDefaultCharacter(CharacterItem c)
        {
            return Array.Find(DefaultCharacters, x => x == c) != null;
        }
    }

}
