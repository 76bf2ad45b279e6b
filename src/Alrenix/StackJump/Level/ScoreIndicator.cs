using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// A marker beside the tower at the level where the next run reaches a stored score (the best,
    /// today's or the previous one).
    /// </summary>
    public class ScoreIndicator : MonoBehaviour
    {
        public enum Kind { Best, Today, Previous }

        public static Dictionary<Kind, ScoreIndicator> indicators = new Dictionary<Kind, ScoreIndicator>();

        public Kind kind;
        public TextMesh label;

        public int RawScore { get; private set; } = -1;

        void Awake()
        {
            indicators[kind] = this;
        }

        /// <summary>
        /// A new score shows the marker (when above 0); the same score leaves it shown or reset.
        /// </summary>
        public void SetScore(int score, float y)
        {
            if (score != RawScore)
            {
                RawScore = score;
                label.text = score.ToString();
                gameObject.SetActive(score > 0);
            }
            Vector3 position = transform.position;
            position.y = y;
            transform.position = position;
        }

        public void ForceReset()
        {
            gameObject.SetActive(false);
        }
    }
}
