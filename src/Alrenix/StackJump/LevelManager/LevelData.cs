using System;

namespace Alrenix.StackJump.LevelManager
{
    /// <summary>
    /// One level: its game mode and how many platforms finish it.
    /// </summary>
    [Serializable]
    public class LevelData
    {
        public LevelSettings.GameMode gameMode;
        public int platformCount;
    }
}
