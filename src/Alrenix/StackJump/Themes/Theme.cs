using System;
using UnityEngine;

namespace Alrenix.StackJump.Themes
{
    /// <summary>
    /// The look of one character category: its environment (with the ground the player starts on,
    /// under a root whose name holds "Environment") and its colours.
    /// </summary>
    [Serializable]
    public class Theme
    {
        public GameObject environment;
        public Color levelCompleteColor;
    }
}
