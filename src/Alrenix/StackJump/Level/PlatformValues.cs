using System;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// How the platforms come: level height, the radius and start angle of their turn about the
    /// tower's axis, the time it takes to reach the column and the percent chance of a fireball.
    /// </summary>
    [Serializable]
    public class PlatformValues
    {
        public float levelHeight = 1f;
        public float radius = 6f;
        public float startAngle = 60f;
        public float travelTime = 1f;
        public int fireballChance;
    }
}
