/*
 * Keeps each character's unlock flag in UnlockData, keyed by ID, plus the buy cost. AwakeSingleton
 * fills both from saved keys and the settings, and every later query looks characters up in that
 * dictionary. Unlocks go through Unlock, which sets the flag, saves its key and marks progress
 * dirty; they come from a random draw among locked machine characters or from stat requirements
 * being met. The count methods let progress compare unlocked characters with unlockable ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Events;
using Alrenix.Framework.Progress;
using Alrenix.Framework.Saving;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;

namespace Alrenix.Module.Character
{
    /// <summary>
    /// Unlock state per character ID and the buy cost, both saved. Default characters (or all, with
    /// UnlockAll) start unlocked. Set CharacterSettings before Awake.
    /// </summary>
    public class CharacterManager : Singleton<CharacterManager>
    {
        public class CharacterUnlockData
        {
            public bool CharacterUnlocked;
        }

        const string BuyCostKey = "CharacterBuyCost";

        public CharacterSettings CharacterSettings;
        public Dictionary<int, CharacterUnlockData> UnlockData = new Dictionary<int, CharacterUnlockData>();

        int characterBuyCost;
        public int CharacterBuyCost
        {
            get { return characterBuyCost; }
            set
            {
                characterBuyCost = value;
                // Each assignment is saved at once; AwakeSingleton writes the field directly, so
                // loading does not save again.
                SaveManager.Save(value, BuyCostKey);
            }
        }

        protected override void AwakeSingleton()
        {
            // With no saved cost yet, the first cost is the price item's "StartPrice".
            characterBuyCost = SaveManager.Exists(BuyCostKey) ? SaveManager.Load<int>(BuyCostKey) : CharacterSettings.PriceItem.GetPrice("StartPrice");
            foreach (CharacterItem c in CharacterSettings.Characters)
            {
                // Only the saved key's existence is checked, not its value. Two characters with
                // the same ID share one entry, and the later one decides its initial state.
                UnlockData[c.ID] = new CharacterUnlockData { CharacterUnlocked = CharacterSettings.UnlockAll || CharacterSettings.IsDefaultCharacter(c) || SaveManager.Exists(UnlockKey(c)) };
            }
        }

        static string UnlockKey(CharacterItem c)
        {
            // A character with ID 7 is saved under "CharacterUnlocked7".
            return "CharacterUnlocked" + c.ID;
        }

        void Unlock(CharacterItem c)
        {
            UnlockData[c.ID].CharacterUnlocked = true;
            SaveManager.Save(true, UnlockKey(c));
            // Progress is marked dirty only when a ProgressManager exists in the scene.
            if (ProgressManager.InstanceExists())
            {
                ProgressManager.Instance.SetDirty();
            }
        }

        /// <summary>
        /// The locked characters of the categories in the unlocking machine (category -1: all of them).
        /// </summary>
        List<CharacterItem> GetLockedCharacters(int category)
        {
            // A category of -1 skips the category test; with 2, only locked machine characters
            // whose CategoryInt is 2 are kept.
            return CharacterSettings.Characters.FindAll(c => !UnlockData[c.ID].CharacterUnlocked && InUnlockingMachine(c) && (category < 0 || c.CategoryInt == category));
        }

        bool InUnlockingMachine(CharacterItem c)
        {
            return CharacterSettings.GetCategoryFromID(c.CategoryInt).IncludeInUnlockingMachine;
        }

        public bool CanUnlockRandomCharacter()
        {
            return GetLockedCharacters(-1).Count > 0;
        }

        /// <summary>
        /// Unlocks a random locked character; with playMachine the unlocking machine shows it.
        /// </summary>
        public CharacterItem UnlockRandomCharacter(int category, bool playMachine)
        {
            List<CharacterItem> locked = GetLockedCharacters(category);
            if (locked.Count == 0)
            {
                // With nothing to unlock, the machine is not played and callers get null.
                return null;
            }

            // Random.Range with ints excludes the maximum, so three locked characters give an
            // index of 0, 1 or 2.
            CharacterItem character = locked[Random.Range(0, locked.Count)];
            Unlock(character);
            if (playMachine)
            {
                // Called only with playMachine, so CharacterUnlockMachine.Instance must be set by
                // then.
                CharacterUnlockMachine.Instance.Play(character);
            }
            return character;
        }

        public CharacterItem[] GetUnlockedCharacters()
        {
            return CharacterSettings.Characters.FindAll(c => UnlockData[c.ID].CharacterUnlocked).ToArray();
        }

        /// <summary>
        /// all: every character; otherwise only those of the unlocking machine's categories.
        /// </summary>
        public int GetUnlockedCount(bool all)
        {
            return CharacterSettings.Characters.FindAll(c => UnlockData[c.ID].CharacterUnlocked && (all || InUnlockingMachine(c))).Count;
        }

        public int GetUnlockableTotal(bool all)
        {
            return CharacterSettings.Characters.FindAll(c => all || InUnlockingMachine(c)).Count;
        }

        /// <summary>
        /// The challenges: a locked character with a requirement unlocks once its stat reaches its value.
        /// </summary>
        public void UnlockCharactersBasedOnUnlockRequirements()
        {
            foreach (CharacterItem c in CharacterSettings.Characters)
            {
                if (c.UnlockRequirement && !UnlockData[c.ID].CharacterUnlocked && StatManager.Instance.GetStatValue(c.Statistic).GetValue<int>() >= c.Value)
                {
                    Unlock(c);
                    // One notification goes out for each character unlocked in this pass, each
                    // carrying 1.
                    GameEventManager.Instance.Notify("OnChallengeCompleted", new GameEventArgs(1));
                }
            }
        }
    }
}
