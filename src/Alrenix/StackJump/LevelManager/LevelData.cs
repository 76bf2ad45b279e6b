using System;

namespace Alrenix.StackJump.LevelManager
{
    // One level: its game mode and how many platforms finish it.
    [Serializable]
    public class LevelData
    {
        public LevelSettings.GameMode gameMode;
        public int platformCount;
    }
}
