/*
 * Writes a number into the attached Text, rounded to an int. When animated, Update counts the
 * number from the value currently shown to the target over duration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Interface
{
    /// <summary>
    /// Shows a number in its Text; when animated it counts there from the shown number over duration.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class NumbersUpdate : MonoBehaviour
    {
        public float duration = 0.5f;

        float shown;
        float from;
        float target;
        float elapsed;
        bool animating;

        public void SetNumber(float value, bool animate)
        {
            // The count starts from what is on screen, so a new number set mid-count continues
            // smoothly from there.
            from = shown;
            target = value;
            elapsed = 0f;
            animating = animate;
            if (!animate)
                Show(value);
        }

        void Update()
        {
            if (!animating)
                return;
            elapsed += Time.deltaTime;
            animating = elapsed < duration;
            // From 10 to 30 with duration 0.5, at 0.25 s this shows 20. On the last frame the lerp
            // clamps to the exact target.
            Show(Mathf.Lerp(from, target, elapsed / duration));
        }

        void Show(float value)
        {
            shown = value;
            GetComponent<Text>().text = Mathf.RoundToInt(value).ToString();
        }
    }
}
