using System;

namespace Alrenix.StackJump.LevelManager
{
    /// <summary>
    /// One level: its game mode, how many platforms finish it and the percent chance of a fireball.
    /// </summary>
    [Serializable]
    public class LevelData
    {
        public LevelSettings.GameMode gameMode;
        public int platformCount;
        public int fireballChance;
    }
}
