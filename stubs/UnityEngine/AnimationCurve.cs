// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No tangents or weights, unlike Unity's Keyframe, so Evaluate always eases as with flat
    /// tangents.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time > b.time) continue;
                float t = (time - a.time) / (b.time - a.time), t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (-2f * t3 + 3f * t2) * b.value;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
