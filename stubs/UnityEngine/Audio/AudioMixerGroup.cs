// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
