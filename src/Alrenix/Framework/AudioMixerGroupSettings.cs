using UnityEngine;
using UnityEngine.Audio;

namespace Alrenix.Framework
{
    /// <summary>
    /// A mixer group's on/off switch (an asset per group), kept in PlayerPrefs under the asset's name. It drives
    /// the group's volume on its mixer through the exposed parameter: full when on, silent when off.
    /// </summary>
    public class AudioMixerGroupSettings : ScriptableObject
    {
        public AudioMixerGroup mixerGroup;
        public string volumeParameter;

        public bool isOn
        {
            get { return PlayerPrefs.GetInt(name + "On", 1) == 1; }
        }

        public void ValueChanged(bool on)
        {
            PlayerPrefs.SetInt(name + "On", on ? 1 : 0);
            mixerGroup.audioMixer.SetFloat(volumeParameter, on ? 0f : -80f);
        }
    }
}
