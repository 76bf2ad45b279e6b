/*
 * Horizontal drag scroller with inertia and snapping. Drag events move the RectTransform's
 * offsetMin.x directly, and releasing turns the last drag step into a velocity. Update decays that
 * velocity until it drops below 100, then eases the offset toward the nearest snap point. Snap
 * points are positive distances, the offset that centres one is its negative, and the offset is
 * clamped between the first and last snap. Each step also moves CharacterHolder so the model for
 * the centred snap sits at world x 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alrenix.StackJump.UI;

namespace Alrenix.Module.Character
{
    public class CharacterSelectScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        /// <summary>
        /// Offset, the negative of a snap point, that the easing phase moves toward.
        /// </summary>
        float destination;
        /// <summary>
        /// Pointer x at the previous drag event.
        /// </summary>
        float pos;
        float vel;
        RectTransform rectTransform;

        /// <summary>
        /// Set from outside. Update clears it once the panel's centred character equals it.
        /// </summary>
        public CharacterItem scrollTarget;

        bool isDragging;
        bool isMoving;
        bool enableScroll = true;

        public List<float> SnapPoints;

        void OnEnable()
        {
            enableScroll = true;
        }

        public void DisableScroll()
        {
            enableScroll = false;
        }
        /// <summary>
        /// Returns the negated nearest snap, which is the offset that centres it. Returns 0 when
        /// there are no snaps.
        /// </summary>
        public float GetNearestX(float x)
        {
            float dist = 1e35f;
            float closestPoint = 0;

            for (int i = 0; i < SnapPoints.Count; i++)
            {
                float current = Mathf.Abs(-SnapPoints[i] - x);

                if (current < dist)
                {
                    dist = current;
                    closestPoint = -SnapPoints[i];
                }
            }

            return closestPoint;
        }
        public int GetNearestID(float x)
        {
            float dist = 1e35f;
            int closestPoint = -1;

            for (int i = 0; i < SnapPoints.Count; i++)
            {
                float current = Mathf.Abs(-SnapPoints[i] - x);

                if (current < dist)
                {
                    dist = current;
                    closestPoint = i;
                }
            }
            return closestPoint;
        }

        /// <summary>
        /// Clamps the target to between -(last snap) and 0. With instant, the offset jumps there.
        /// Otherwise Update eases toward it once no drag or inertia is running.
        /// </summary>
        public void GoToCharacterID(int id, bool instant = false)
        {
            destination = -SnapPoints[id];

            if (destination > 0)
            {
                destination = 0;
            }
            else if (destination < -SnapPoints[SnapPoints.Count - 1])
            {
                destination = -SnapPoints[SnapPoints.Count - 1];
            }

            if (instant)
            {
                if (rectTransform == null)
                {
                    rectTransform = GetComponent<RectTransform>();
                }

                rectTransform.offsetMin = new Vector2(destination, rectTransform.offsetMin.y);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!enableScroll)
                return;
            isDragging = true;
            isMoving = true;
            pos = eventData.position.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!enableScroll)
                return;
            // The offset follows the pointer one to one: moving the pointer right by 50 px adds 50
            // to the offset.
            float change = pos - eventData.position.x;

            rectTransform.offsetMin -= new Vector2(change, 0);
            pos = eventData.position.x;
            isDragging = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            float change = pos - eventData.position.x;
            // Velocity comes only from the final event's step divided by one frame's time.
            vel = change / Time.deltaTime;
            isDragging = false;
        }

        void SetDestination()
        {
            float val = GetNearestX(rectTransform.offsetMin.x);
            destination = val;
            if (destination > 0)
            {
                destination = 0;
            }
            else if (destination < -SnapPoints[SnapPoints.Count - 1])
            {
                destination = -SnapPoints[SnapPoints.Count - 1];
            }
        }

        /// <summary>
        /// Runs one Update step immediately, which the panel calls right after a rebuild.
        /// </summary>
        public void ForceUpdate()
        {
            Update();
        }

        void Update()
        {
            if (CharacterSelect.instance.panel.GetCurrentCharacterItem() == scrollTarget)
            {
                scrollTarget = null;
            }

            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            if (!enableScroll)
                return;

            // The hard clamp at either end also stops inertia.
            if (-rectTransform.offsetMin.x < SnapPoints[0])
            {
                rectTransform.offsetMin = new Vector2(-SnapPoints[0], rectTransform.offsetMin.y);
                vel = 0;
                return;
            }
            else if (-rectTransform.offsetMin.x > SnapPoints[SnapPoints.Count - 1])
            {
                rectTransform.offsetMin = new Vector2(-SnapPoints[SnapPoints.Count - 1], rectTransform.offsetMin.y);
                vel = 0;
                return;
            }

            if (isDragging)
            {
                // Holder x = offset / spacing * 3. For example, offset -400 with spacing 400 gives
                // -3, which cancels the model placed at +3.
                CharacterHolder.instance.transform.position = new Vector3(rectTransform.offsetMin.x / (SnapPoints[1] - SnapPoints[0]) * 3, 0, 0);
            }
            else
            {
                if (!isMoving)
                {
                    // Covers 10% of the remaining gap each frame. For example, an offset of -380
                    // heading for -400 becomes -382.
                    float y = rectTransform.offsetMin.x * 0.9f + destination * 0.1f;
                    rectTransform.offsetMin = new Vector2(y, rectTransform.offsetMin.y);
                }
                else
                {
                    SetDestination();

                    // The velocity decays by a fixed factor per frame, so the glide distance
                    // depends on frame rate.
                    vel *= 0.9f;

                    if (Mathf.Abs(vel) < 100)
                    {
                        isMoving = false;
                        SetDestination();
                    }

                    rectTransform.offsetMin -= new Vector2(vel * Time.deltaTime, 0);

                }
                CharacterHolder.instance.transform.position = new Vector3(rectTransform.offsetMin.x / (SnapPoints[1] - SnapPoints[0]) * 3, 0, 0);

            }

        }
    }

}
