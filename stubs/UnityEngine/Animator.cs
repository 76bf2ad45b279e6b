// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string playingState { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { playingState = stateName; }
    }
}
