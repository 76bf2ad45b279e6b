/*
 * The base class for menu screens that move in and out through lists of AlrenixAnimation
 * components. At Start it filters the animation lists by name, registers with MenuScreenManager
 * and sets the in and out transition lengths from the longest animation. OpenMenu and CloseMenu
 * run coroutines on the FixedUpdate segment that report the visit or leave to the manager, disable
 * CanvasGroup input and play the animations. They then wait for the transition length and
 * re-enable input. The static MenuScreenManager.moveDelay carries the last transition length, so
 * the WithDelay variants can wait for another screen to finish first.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;
using Alrenix.Framework.Events;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Utility;
using UnityEngine.Events;

namespace Alrenix.Framework.Menu
{
    /// <summary>
    /// The CanvasGroup is required because every input toggle on this screen goes through it.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class MenuScreenBase : MonoBehaviour
    {
        /// <summary>
        /// When hasDifferentMoveOut is set, closing plays outAnimations. Otherwise the in
        /// animations are replayed backwards, and removeDelays decides whether their start delays
        /// are dropped.
        /// </summary>
        [HideInInspector]
        public bool hasDifferentMoveOut, removeDelays;

        [HideInInspector]
        public CanvasGroup canvasGroup;

        [Header("Menu Screen GameObject")]
        [HideInInspector]
        public GameObject menuScreen;

        [HideInInspector]
        public float screenTransitionInDuration;

        [HideInInspector]
        public float screenTransitionOutDuration;

        [HideInInspector]
        public UnityEvent menuOpened;

        [HideInInspector]
        public UnityEvent menuClosed;

        [HideInInspector]
        public bool isAnimating;

        /// <summary>
        /// animator and activator are scratch fields overwritten by both CalculateLongestDuration
        /// and GetBackwardsDelay.
        /// </summary>
        private AlrenixAnimator animator;
        private AlrenixAnimationActivator activator;
        /// <summary>
        /// Holds the result of the most recent CalculateLongestDuration call. GetBackwardsDelay
        /// relies on it, and on that path it still holds the in length with delays.
        /// </summary>
        private float longestDuration;
        private float currentDuration;
        private float oldDuration;
        
        [HideInInspector] 
        public AlrenixAnimation[] inAnimations = new AlrenixAnimation[0];
        
        [HideInInspector] 
        public AlrenixAnimation[] outAnimations = new AlrenixAnimation[0];

        /// <summary>
        /// When not empty, Start keeps only the animators on the listed objects whose animationId
        /// contains this text, ignoring case.
        /// </summary>
        public string inAnimationName = string.Empty;
        public string outAnimationName = string.Empty;

        //..Breadcrumb history
        [Header("History")]
        [HideInInspector]
        public bool includedInBreadcrumbs = true;

        //..Android back button defaults to true for all screens. Override variable in OnMenuOpen to add
        //..temporary overrides
        [Header("Android Back Button")]
        [HideInInspector]
        public bool androidBackButtonEnabled = true;

        /// <summary>
        /// Call from Start() in subclasses
        /// </summary>
        public void DoStart()
        {
            // Subclasses that declare their own Start call DoStart so that this base setup still
            // runs.
            Start();

        }

        private void Start()
        {
            Debug.Log("MenuScreenBase.Start...");
            ScanAnimationLists();
            // The CanvasGroup is fetched after the scan but before any open or close can run,
            // because both paths toggle it.
            canvasGroup = GetComponent<CanvasGroup>();
            // Without an existing manager instance the screen is not registered, and the manager's
            // lookups will not find it.
            if (MenuScreenManager.InstanceExists())
            {
                MenuScreenManager.Instance.AddMenuScreen(this);
            }

            // The in length always counts start delays.
            screenTransitionInDuration = CalculateLongestDuration(inAnimations, true);

            // The out length comes from the out list with delays, from the in list without delays
            // when reversing drops them, or else equals the in length.
            if (hasDifferentMoveOut)
            {
                screenTransitionOutDuration = CalculateLongestDuration(outAnimations, true);
            }
            else if (removeDelays)
            {
                screenTransitionOutDuration = CalculateLongestDuration(inAnimations, false);
            }
            else
            {
                screenTransitionOutDuration = screenTransitionInDuration;
            }
        }

        protected virtual void OnMenuOpen() { }

        //..Queue Opening the menu screen Forward animations
        public virtual void OpenMenu()
        {
            Debug.unityLogger.Log("OpenMenu...");
            // The FixedUpdate segment ties the coroutine's steps and waits to the fixed update
            // loop.
            Timing.RunCoroutine(OpenMenuDelayed(), Segment.FixedUpdate);
        }
        
        public virtual void OpenMenuWithDelay()
        {
            Timing.RunCoroutine(OpenMenuDelayed(true), Segment.FixedUpdate);
        }
        
        IEnumerator<float> OpenMenuDelayed(bool withDelay = false)
        {
            // Listeners and the manager are told before any waiting, so this screen counts as
            // current even while a delayed open is still pending.
            menuOpened.Invoke();
            //..Register this as the current screen
            MenuScreenManager.Instance.VisitScreen(this);

            if (withDelay)
            {
                // The delayed variant waits for the length the previous transition stored in
                // moveDelay, so this screen moves in only after the other one has moved.
                yield return Timing.WaitForSeconds(MenuScreenManager.moveDelay);
            }
            else
            {
                // Without a delay, the shared value is set before anything animates, so a delayed
                // call on another screen waits for this transition.
                MenuScreenManager.moveDelay = screenTransitionInDuration;
            }

            isAnimating = true;
            //..Activate screen 
            menuScreen.SetActive(true);

            // The hook runs after the screen object is activated, so subclass code can already
            // reach its children.
            OnMenuOpen();

            //..Disable buttons : Set interactable to false
            DisableInteractibility();

            //..Play in animations
            DoMoveInAniamtions();

            yield return Timing.WaitForSeconds(screenTransitionInDuration);
            // moveDelay is written again after the wait, replacing any value another screen stored
            // in the meantime.
            MenuScreenManager.moveDelay = screenTransitionInDuration;
            
            //..Enable buttons : Set interactable to true
            EnableInteractibility();
            isAnimating = false;
        }
        
        public virtual void CloseMenu()
        {
            Timing.RunCoroutine(CloseMenuDelayed(), Segment.FixedUpdate);
        }
        
        public virtual void CloseMenuWithDelay()
        {
            Timing.RunCoroutine(CloseMenuDelayed(true), Segment.FixedUpdate);
        }
        
        IEnumerator<float> CloseMenuDelayed(bool withDelay = false)
        {
            menuClosed.Invoke();
            //..Leave this screen as the current screen
            MenuScreenManager.Instance.LeaveScreen(this);

            //..Disabled buttons : Set interactable to false
            DisableInteractibility();

            if (withDelay)
            {
                yield return Timing.WaitForSeconds(MenuScreenManager.moveDelay);
            }
            else
            {
                MenuScreenManager.moveDelay = screenTransitionOutDuration;
            }
            
            isAnimating = true;

            //..Play out animations
            DoMoveOutAnimations();

            yield return Timing.WaitForSeconds(screenTransitionOutDuration);
            MenuScreenManager.moveDelay = screenTransitionOutDuration;
            
            //..Enabled buttons : Set interactable to true
            EnableInteractibility();

            // The object is hidden only after the full out length, so the out animations can
            // finish.
            menuScreen.SetActive(false);
            isAnimating = false;
        }
        
        /// <summary>
        /// interactable stops the controls from responding, and blocksRaycasts stops the group from
        /// catching pointer events.
        /// </summary>
        public virtual void DisableInteractibility()
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
        
        public virtual void EnableInteractibility()
        {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        //..Do Move In Animations (Forwards)
        void DoMoveInAniamtions()
        {
            AlrenixAnimation anim = null;
            for (int i = 0; i < inAnimations.Length; i++)
            {
                anim = inAnimations[i];
                // Empty entries in the list are skipped, not treated as errors.
                if (anim != null)
                {
                    anim.DoAnimate();
                }
            }
        }

        //..Do Move Out Animations (Backwards)
        void DoMoveOutAnimations()
        {
            AlrenixAnimation anim = null;
            if (hasDifferentMoveOut)
            {
                for (int i = 0; i < outAnimations.Length; i++)
                {
                    anim = outAnimations[i];
                    if (anim != null)
                    {
                        anim.DoAnimate();
                    }
                }
            }
            else
            {
                for (int i = 0; i < inAnimations.Length; i++)
                {
                    anim = inAnimations[i];
                    // With removeDelays set, every reversed animation starts at once. Otherwise
                    // each one gets the delay from GetBackwardsDelay.
                    if (removeDelays)
                    {
                        if (anim != null)
                        {
                            anim.DoAnimateBackwardsWithoutDelay();
                        }
                    }
                    else
                    {
                        if (anim != null)
                        {
                            anim.DoAnimateBackwardsWithNewDelay(GetBackwardsDelay(anim));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also stores the result in longestDuration, which GetBackwardsDelay uses.
        /// </summary>
        public float CalculateLongestDuration(AlrenixAnimation[] animations, bool withDelay)
        {
            // Both fields are reset so that an empty array returns 0.
            currentDuration = 0.0f;
            longestDuration = 0.0f;
            for (int i = 0; i < animations.Length; i++)
            {
                // An animator's length comes from its TotalDuration. An activator's length comes
                // from the first entry of its multiAnimations, with that entry's start delay added
                // when withDelay is set.
                if (animations[i] is AlrenixAnimator)
                {
                    animator = (AlrenixAnimator)animations[i];
                    if (animator != null)
                    {
                        currentDuration = animator.TotalDuration(withDelay);
                    }
                }
                else if (animations[i] is AlrenixAnimationActivator)
                {
                    if (animations[i] != null)
                    {
                        activator = (AlrenixAnimationActivator)animations[i];
                        if (withDelay)
                        {
                            currentDuration += activator.multiAnimations[0].animator.animationWrapper.startDelay;
                        }
                        currentDuration += activator.multiAnimations[0].animator.animationWrapper.duration;
                    }
                }
                if (currentDuration > longestDuration)
                {
                    longestDuration = currentDuration;
                }
            }
            return longestDuration;
        }

        /// <summary>
        /// Returns how much longer the longest animation runs than this one, using longestDuration
        /// from the last CalculateLongestDuration call. For example, a longest of 1.0 and an
        /// animator with duration 0.4 after a 0.2 delay gives 1.0 - 0.6 = 0.4.
        /// </summary>
        public float GetBackwardsDelay(AlrenixAnimation animation)
        {
            if (animation is AlrenixAnimator)
            {
                animator = (AlrenixAnimator)animation;
                oldDuration = animator.animationWrapper.duration + animator.animationWrapper.startDelay;
            }
            else if (animation is AlrenixAnimationActivator)
            {
                activator = (AlrenixAnimationActivator)animation;
                oldDuration = activator.multiAnimations[0].animator.animationWrapper.duration + activator.multiAnimations[0].animator.animationWrapper.startDelay;
            }
            return longestDuration - oldDuration;
        }

        void ScanAnimationLists()
        {
            // Each listed entry stands for its GameObject. Every AlrenixAnimator on that object
            // whose animationId contains the name, ignoring case, takes its place, so one entry
            // can yield several animators or none. For example, "fade" keeps the ids "FadeIn" and
            // "fadeOut".
            if (inAnimations != null && inAnimations.Length > 0 && inAnimationName.Length > 0)
            {
                var validAnimations = new List<AlrenixAnimation>();

                for (int i = 0; i < inAnimations.Length; i++)
                {
                    AlrenixAnimation[] anims = inAnimations[i].GetComponents<AlrenixAnimation>();
                    for (int j = 0; j < anims.Length; j++)
                    {
                        // Only animators carry an animationId; other kinds are left out.
                        var anim = anims[j] as AlrenixAnimator;
                        if (anim != null && anim.animationId.ToLower().Contains(inAnimationName.ToLower()))
                        {
                            validAnimations.Add(anim);
                        }
                    }
                }
                // The filtered list replaces the one set in the inspector for the rest of this
                // component's life.
                inAnimations = validAnimations.ToArray();
            }

            // The out list is filtered only when it will be used, which is when
            // hasDifferentMoveOut is set.
            if (hasDifferentMoveOut && outAnimations != null && outAnimations.Length > 0 && outAnimationName.Length>0)
            {
                var validAnimations = new List<AlrenixAnimation>();

                for (int i = 0; i < outAnimations.Length; i++)
                {
                    AlrenixAnimation[] anims = outAnimations[i].GetComponents<AlrenixAnimation>();
                    for (int j = 0; j < anims.Length; j++)
                    {
                        var anim = anims[j] as AlrenixAnimator;
                        if (anim != null && anim.animationId.ToLower().Contains(outAnimationName.ToLower()))
                        {
                            validAnimations.Add(anim);
                        }
                    }
                }
                outAnimations = validAnimations.ToArray();
            }
        }
    }
}
