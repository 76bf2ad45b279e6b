using UnityEngine;

namespace Alrenix.Framework
{
    // A mixer group's on/off switch (an asset per group), kept in PlayerPrefs under the asset's name.
    public class AudioMixerGroupSettings : ScriptableObject
    {
        public bool isOn
        {
            get { return PlayerPrefs.GetInt(name + "On", 1) == 1; }
        }

        public void ValueChanged(bool on)
        {
            PlayerPrefs.SetInt(name + "On", on ? 1 : 0);
        }
    }
}
