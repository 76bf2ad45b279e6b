/*
 * Retries an action after a delay that doubles with each consecutive failure. Each ExpBackoff
 * keeps its own failure count and at most one pending retry, a coroutine on a Runner shared by all
 * instances. Reset zeroes the count and drops the pending retry.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Utils
{
    public static class ExponentialBackoff
    {
        /// <summary>
        /// Hosts the delays, which run on game time.
        /// </summary>
        private class Runner : MonoBehaviour
        {
        }

        private static Runner _runner;

        public static ExpBackoff CreateExpBackoff(Action retry, string tag)
        {
            return new ExpBackoff(retry, tag);
        }

        public class ExpBackoff
        {
            private readonly Action _retry;
            private readonly string _tag;
            private int _failures;
            private IEnumerator _pending;

            public ExpBackoff(Action retry, string tag)
            {
                _retry = retry;
                _tag = tag;
            }

            /// <summary>
            /// Each failure doubles the delay before the retry: 1, 2, 4, 8... seconds.
            /// </summary>
            public void Start()
            {
                // Post-increment: the first Start after Reset waits 2^0 = 1 s, and nothing caps
                // the delay.
                float delay = Mathf.Pow(2f, _failures++);
                DalmevanLog.Log(_tag, "Retrying in " + delay + " s");
                Cancel();
                // Also false once the runner is destroyed, e.g. when its scene unloads, so a new
                // one is made.
                if (!_runner)
                {
                    _runner = new GameObject("ExponentialBackoff").AddComponent<Runner>();
                }
                _pending = RetryAfter(delay);
                _runner.StartCoroutine(_pending);
            }

            public void Reset()
            {
                _failures = 0;
                Cancel();
            }

            private void Cancel()
            {
                if (_pending != null && _runner)
                {
                    _runner.StopCoroutine(_pending);
                }
                _pending = null;
            }

            private IEnumerator RetryAfter(float delay)
            {
                yield return new WaitForSeconds(delay);
                // Cleared before _retry runs, so a Start or Reset called from _retry does not stop
                // this still-running coroutine.
                _pending = null;
                _retry();
            }
        }
    }
}
