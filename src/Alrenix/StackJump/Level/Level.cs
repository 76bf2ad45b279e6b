using System;

namespace Alrenix.StackJump.Level
{
    // A completed level, as LevelManager saves them in the list under "Levels".
    [Serializable]
    public class Level
    {
        public int category;
        public int level;
    }
}
