// Stand-in for More Effective Coroutines (MovementEffects): IEnumerator<float> coroutines run by a hidden runner on the engine stand-in's Update and FixedUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public enum Segment { Update, FixedUpdate }

    public class Timing : MonoBehaviour
    {
        static readonly List<IEnumerator<float>>[] running = { new List<IEnumerator<float>>(), new List<IEnumerator<float>>() };
        static Timing runner;
        static float now;

        static Timing()
        {
            Engine.Resetting += () => { running[0].Clear(); running[1].Clear(); };
        }

        public static void RunCoroutine(IEnumerator<float> coroutine, Segment timing = Segment.Update)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[Timing]");
                go.hideFlags = HideFlags.HideAndDontSave;
                runner = go.AddComponent<Timing>();
            }
            if (Next(coroutine, timing))
            {
                running[(int)timing].Add(coroutine);
            }
        }

        public static float WaitForSeconds(float waitTime)
        {
            return now + waitTime;
        }

        static float Clock(Segment segment) => segment == Segment.Update ? Time.time : Time.fixedTime;

        static bool Next(IEnumerator<float> coroutine, Segment segment)
        {
            float outer = now;
            now = Clock(segment);
            bool more = false;
            try
            {
                more = coroutine.MoveNext();
            }
            catch (Exception ex)
            {
                Engine.LogException(ex);
            }
            now = outer;
            return more;
        }

        static void Step(Segment segment)
        {
            List<IEnumerator<float>> list = running[(int)segment];
            for (int i = 0, count = list.Count; i < count; i++)
            {
                // A resume time within a small fraction of a frame counts as reached (float clocks).
                if (Clock(segment) + 0.001f >= list[i].Current && !Next(list[i], segment))
                {
                    list[i] = null;
                }
            }
            list.RemoveAll(c => c == null);
        }

        void Update()
        {
            Step(Segment.Update);
        }

        void FixedUpdate()
        {
            Step(Segment.FixedUpdate);
        }
    }
}
