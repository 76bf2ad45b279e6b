/*
 * Keeps this element placed horizontally just after a target Text. Whenever the text changes, it
 * moves its own RectTransform to the target's anchored x plus the text's preferred width plus
 * fixedOffset, and keeps its own y.
 */
using Alrenix.Framework.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Menu
{
    public class MenuTextAlign : MonoBehaviour
    {
        public Text alignTarget;
        string currText;

        public float fixedOffset = -20f;

        private void Update()
        {
            // The cached string limits layout work to frames where the text changed, and currText
            // starts null.
            if (currText != alignTarget.text)
            {
                float offset = GetTextOffset(alignTarget);

                Vector2 t;
                t.x = alignTarget.GetComponent<RectTransform>().anchoredPosition.x + offset + fixedOffset;
                t.y = GetComponent<RectTransform>().anchoredPosition.y;
                GetComponent<RectTransform>().anchoredPosition = t;

                currText = alignTarget.text;
            }
        }

        float GetTextOffset(Text t)
        {
            return t.preferredWidth;
        }
    }
}
