using System;

namespace Alrenix.Framework.Utility
{
    /// <summary>
    /// One haptic pulse per call; no device here, so the pulse is printed.
    /// </summary>
    public class VibrationManager : Singleton<VibrationManager>
    {
        public enum VibrationType
        {
            Light,
            Medium,
            Heavy,
            Success
        }

        public void Vibrate(VibrationType type)
        {
            Console.WriteLine("[Vibrate] " + type);
        }
    }
}
