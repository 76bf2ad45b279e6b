// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening): the inspector tween component, built on its object's values when it starts.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType { Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade }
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
        public Color endValueColor = Color.white;
        [NonSerialized] public Tween tween;

        void Start()
        {
            Live();
        }

        public void DORestart(bool fromHere = false)
        {
            if (fromHere)
            {
                ReEvaluateRelativeTweenStart();
            }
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
            Live()?.Rewind(true);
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

        Tween Live()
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
            switch (animationType)
            {
                case DOTweenAnimationType.Move: return Lerp(tr.position, v => tr.position = v, false);
                case DOTweenAnimationType.LocalMove: return Lerp(tr.localPosition, v => tr.localPosition = v, false);
                case DOTweenAnimationType.Rotate: return Lerp(tr.eulerAngles, v => tr.rotation = Quaternion.Euler(v), true);
                case DOTweenAnimationType.LocalRotate: return Lerp(tr.localEulerAngles, v => tr.localEulerAngles = v, true);
                case DOTweenAnimationType.Scale: return Lerp(tr.localScale, v => tr.localScale = v, false);
            }
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (animationType == DOTweenAnimationType.Fade && group != null)
            {
                float a = group.alpha, b = isRelative ? a + endValueFloat : endValueFloat;
                return p => group.alpha = a + (b - a) * p;
            }
            Graphic g = GetComponent<Graphic>();
            Color from = g.color, to = endValueColor;
            if (animationType == DOTweenAnimationType.Fade)
            {
                to = from;
                to.a = isRelative ? from.a + endValueFloat : endValueFloat;
            }
            return p => g.color = Color.Lerp(from, to, p);
        }

        Action<float> Lerp(Vector3 from, Action<Vector3> set, bool angles)
        {
            Vector3 e = endValueV3;
            Vector3 to = isRelative ? from + e : angles ? from + new Vector3(Turn(e.x - from.x), Turn(e.y - from.y), Turn(e.z - from.z)) : e;
            return p => set(Vector3.LerpUnclamped(from, to, p));
        }

        static float Turn(float d) => ((d % 360) + 540) % 360 - 180;
    }
}
