using UnityEngine;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// Moves a UI element down from where it started by an offset (room for the leveling bar).
    /// </summary>
    public class ScoreIndicatorOffset : MonoBehaviour
    {
        RectTransform rect;
        Vector2 start;

        void Awake()
        {
            rect = GetComponent<RectTransform>();
            start = rect.anchoredPosition;
        }

        public void SetOffset(float offset)
        {
            rect.anchoredPosition = new Vector2(start.x, start.y - offset);
        }
    }
}
