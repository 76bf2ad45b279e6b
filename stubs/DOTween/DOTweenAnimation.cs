// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening): the inspector tween component, built on its object's values when it starts.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { Move, Scale }
}

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id;
        public DOTweenAnimationType animationType;
        public float duration = 1;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        public bool isRelative;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        Tweener tween;

        void Start()
        {
            Live();
        }

        /// <summary>
        /// fromHere is ignored in this stub; in DOTween Pro, true lets a relative tween restart
        /// from the object's current values.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            Live()?.Restart(true);
        }

        public void DOPlayForward()
        {
            Live()?.Play(false);
        }

        public void DOPlayBackwards()
        {
            Live()?.Play(true);
        }

        public void DORewind()
        {
            Live()?.Rewind();
        }

        public void DOPause()
        {
            if (Live() != null)
            {
                tween.playing = false;
            }
        }

        public void ReEvaluateRelativeTweenStart()
        {
            if (isRelative && Live() != null)
            {
                tween.apply = Setup();
                tween.started = true;
            }
        }

        Tweener Live()
        {
            if (tween == null)
            {
                tween = DOTween.Add(new Tweener { id = id, target = gameObject, duration = duration, delay = delay, ease = easeType, curve = easeCurve, autoKill = autoKill, playing = autoPlay, setup = Setup });
            }
            return tween.killed ? null : tween;
        }

        Action<float> Setup()
        {
            Transform tr = transform;
            bool move = animationType == DOTweenAnimationType.Move;
            Vector3 from = move ? tr.position : tr.localScale;
            Vector3 to = isRelative ? from + endValueV3 : endValueV3;
            if (move)
            {
                return p => tr.position = Vector3.LerpUnclamped(from, to, p);
            }
            return p => tr.localScale = Vector3.LerpUnclamped(from, to, p);
        }
    }
}
