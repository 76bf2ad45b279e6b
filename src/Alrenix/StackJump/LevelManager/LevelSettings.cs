using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.StackJump.LevelManager
{
    /// <summary>
    /// The levels, in categories, and the settings of the level modes.
    /// </summary>
    [CreateAssetMenu(fileName = "LevelSettings", menuName = "Alrenix Template/Level Settings")]
    public class LevelSettings : ScriptableObject
    {
        /// <summary>
        /// Standard is the endless mode; every other mode is a level run.
        /// </summary>
        public enum GameMode { Standard, Normal, PerfectJumps, SlowMotion, HighSpeed }

        [Serializable]
        public class LevelCategory
        {
            public string name;
            public List<LevelData> levels;
        }

        public List<LevelCategory> categories;

        public float slowTimeScale = 0.5f;
        public float fastTimeScale = 1.5f;
        public GameObject fireParticles; //put on the player when a fireball gets it
    }
}
