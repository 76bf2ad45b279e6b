using System;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// A completed level, as LevelManager saves them in the list under "Levels".
    /// </summary>
    [Serializable]
    public class Level
    {
        public int category;
        public int level;
    }
}
