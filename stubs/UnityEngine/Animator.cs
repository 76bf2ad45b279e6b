// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; }

        public void Play(string stateName, int layer, float normalizedTime) { }
    }
}
