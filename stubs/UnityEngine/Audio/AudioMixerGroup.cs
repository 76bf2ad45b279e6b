// Stand-in for the Unity engine (UnityEngine.Audio): plain headless version, no audio. A mixer keeps its exposed
// parameters, which start at 0 dB as a snapshot leaves them, and prints each one set as the audio's output.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            Console.WriteLine("[Audio] mixer " + name + " = " + value + " dB");
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            parameters.TryGetValue(name, out value);
            return true;
        }
    }
}
