/*
 * Logs a message to the Unity console, prefixed by its bracketed tag.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Utils
{
    public static class DalmevanLog
    {
        public static void Log(string tag, string message)
        {
            Debug.Log("[" + tag + "] " + message);
        }
    }
}
