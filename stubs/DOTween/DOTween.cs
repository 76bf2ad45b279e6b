// Stand-in for DOTween (DG.Tweening): the tween registry, addressed by id or target and advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static TweenRunner runner;

        static DOTween()
        {
            Engine.Resetting += tweens.Clear;
        }

        public static int Restart(object targetOrId, bool includeDelay = true) => Each(targetOrId, t => t.Restart(includeDelay));

        public static int Rewind(object targetOrId) => Each(targetOrId, t => t.Rewind());

        public static int Pause(object targetOrId) => Each(targetOrId, t => t.playing = false);

        public static int PlayBackwards(object targetOrId) => Each(targetOrId, t => t.Play(true));

        internal static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static int Each(object targetOrId, Action<Tweener> action)
        {
            int n = 0;
            foreach (Tweener t in tweens)
            {
                if (!t.killed && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }

        internal static void Step(float dt)
        {
            foreach (Tweener t in tweens)
            {
                try
                {
                    t.Step(dt);
                }
                catch (Exception ex)
                {
                    Engine.LogException(ex);
                    t.killed = true;
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
