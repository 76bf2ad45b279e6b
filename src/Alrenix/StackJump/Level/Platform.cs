using DG.Tweening;
using UnityEngine;

namespace Alrenix.StackJump.Level
{
    /// <summary>
    /// One level of the tower. It comes in from its side turning about the tower's axis, which
    /// stands radius behind the player's column, and stops once its x reaches targetX: the column
    /// at first (y angle 180), or wherever the player lands on it. A fireball crosses to the
    /// mirrored place on the other side instead.
    /// </summary>
    public class Platform : MonoBehaviour
    {
        public int idx;
        public bool isFireball;
        public float targetX;

        [HideInInspector]
        public GameObject currency; //pickup carried on top, taken on landing
        [HideInInspector]
        public bool revived; //put in place under a revived player

        bool landed;
        float side, angle, endAngle, speed, radius, height;

        public void Init(int idx, bool isFireball, float side, PlatformValues values)
        {
            this.idx = idx;
            this.isFireball = isFireball;
            this.side = side;
            radius = values.radius;
            height = idx * values.levelHeight;
            speed = values.startAngle / values.travelTime;
            endAngle = isFireball ? -values.startAngle : 0f;
            angle = endAngle;
            Pose();
            targetX = transform.position.x;
            angle = values.startAngle;
            Pose();
        }

        void Pose()
        {
            float a = angle * Mathf.Deg2Rad;
            transform.localPosition = new Vector3(side * radius * Mathf.Sin(a), height, radius - radius * Mathf.Cos(a));
            transform.localEulerAngles = new Vector3(0f, 180f - side * angle, 0f);
        }

        /// <summary>
        /// One step of travel; true once the platform stands at targetX.
        /// </summary>
        public bool Move(float deltaTime)
        {
            if (side * (transform.position.x - targetX) <= 0f)
            {
                return true;
            }
            angle = Mathf.Max(angle - speed * deltaTime, endAngle);
            Pose();
            return false;
        }

        /// <summary>
        /// The side it comes from: 1 right, -1 left (a side hit knocks the player along its travel).
        /// </summary>
        public float GetDirection()
        {
            return side;
        }

        public void MoveToFinalPosition()
        {
            angle = endAngle;
            Pose();
            revived = true;
        }

        /// <summary>
        /// Counts once; byCollision is false for the revive's landing, which does not score.
        /// </summary>
        public void onPlayerJumped(bool byCollision)
        {
            if (landed || isFireball)
            {
                return;
            }
            landed = true;
            ChunksManager.instance.OnLanded(this, byCollision);
        }

        public void Flash()
        {
            foreach (DOTweenAnimation animation in GetComponents<DOTweenAnimation>())
            {
                animation.DORestart();
            }
        }
    }
}
