/*
 * Runs the revive prompt shown after a run ends: when opened it starts a countdown from the time
 * ReviveManager gives, drains the fill of the video and pay buttons, and refuses the revive when
 * the time runs out. Accepting, refusing, or the result of a reward ad each raise a game event,
 * ask ReviveManager to close the menu and clear menuIsOpen. While an ad is pending, Update stops
 * counting down. Closing rewinds the opening tweens, then swaps in a fresh copy of the menu
 * hierarchy taken in Start and rebinds the button references to it.
 */
using UnityEngine;
using DG.Tweening;
using Alrenix.Framework.Events;
using Alrenix.Framework.Analytics;
using Alrenix.Framework.Utility;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.Ads;
using UnityEngine.UI;
using Alrenix.Framework.Menu;


namespace Alrenix.Module.Revive
{
    public class ReviveScreen : MenuScreenBase
    {
        /// <summary>
        /// Rebound in CloseLater to the matching object inside the fresh menu copy.
        /// </summary>
        [SerializeField]
        private GameObject VideoButton;
        [SerializeField]
        private GameObject YesButton;

        public GameObject countdownAnimation;

        public Text YesButtonPrice;

        /// <summary>
        /// Seconds left in the countdown; maxTime holds the starting value so time / maxTime gives
        /// the fill fraction.
        /// </summary>
        private float time = 0f;
        private float maxTime = 1f;

        /// <summary>
        /// Static, so one vertical offset set through CountdownOffset applies to every instance on
        /// its next open.
        /// </summary>
        static float countdownOffset = 0;

        float countdownStartPosition;
        RectTransform rect;

        public static float CountdownOffset { set => countdownOffset = value; }

        public float nonResponsiveTime = 0.5f;
        /// <summary>
        /// Counts scaled seconds since opening; the video button ignores clicks until it passes
        /// nonResponsiveTime.
        /// </summary>
        float nonResponsiveTimer = 0;
        public Text StatusText;

        public Text StatusBarText;
        public Slider StatusSlider;

        public bool menuIsOpen;
        private bool waitingForAdToFinish;
        bool responsive;

        private void Start()
        {
            DoStart();
            GameEventManager.Instance.Subscribe("OnReviveAdWatched", OnAdWatched);
            GameEventManager.Instance.Subscribe("OnReviveAdClosedEarly", OnAdClosedEarly);

            // The offset is applied to the countdown's first child, measured from the y position
            // recorded here.
            rect = countdownAnimation.transform.GetChild(0).GetComponent<RectTransform>();
            countdownStartPosition = rect.localPosition.y;

            // Copy taken at startup, before any opening tweens have moved the menu, so CloseLater
            // can restore that layout.
            menuScreenCopy = Instantiate(menuScreen);
        }

        GameObject menuScreenCopy;

        public override void CloseMenu()
        {
            LoadingIndicatorController.Instance.HideIndicator();
            GetComponent<CanvasGroup>().interactable = false;
            GetComponent<CanvasGroup>().blocksRaycasts = false;

            DOTween.PlayBackwards("OpenReviveScreen");

            // maxTime - time is the elapsed countdown; with 5s given and 3s left, 2s have passed,
            // so the second opening step is paused and the screen-only tween is reversed too.
            if (maxTime - time > 0.5)
            {
                DOTween.Pause("OpenReviveScreenStep2");
                DOTween.PlayBackwards("OpenReviveScreenOnly");
            }
            // Delay lets the reversed tweens play before the base class closes the menu.
            Invoke("CloseLater", 0.6f);
        }

        private void EnableCountDownObject()
        {
            // Hides the countdown again after the game manager's revive reset time.
            Invoke("DisableCountDownObject", GameManager.instance.reviveResetTime);
            countdownAnimation.SetActive(true);
            DOTweenAnimation[] animations = countdownAnimation.GetComponentsInChildren<DOTweenAnimation>();
            foreach(DOTweenAnimation animation in animations)
            {
                animation.DOPlayForward();
            }
        }

        private void DisableCountDownObject()
        {
            DOTweenAnimation[] animations = countdownAnimation.GetComponentsInChildren<DOTweenAnimation>();
            Debug.Log("DisableCountDownObject resseting animations:" + animations.Length);
            foreach (DOTweenAnimation animation in animations)
            {
                animation.DORewind();
            }
            countdownAnimation.SetActive(false);
        }

        private void CloseLater()
        {
            base.CloseMenu();

            // Unity's Destroy takes effect at the end of the frame, so menuScreen.name and the old
            // VideoButton.name can still be read below.
            var t = Instantiate(menuScreenCopy, transform);            

            Destroy(menuScreen);

            t.transform.name = menuScreen.name;

            menuScreen = t;

            VideoButton = t.transform.Find(VideoButton.name).gameObject;

            // The pay button's fill image is found by this fixed path rather than by the old
            // object's name.
            YesButton = t.transform.Find("buttonRevive").Find("iconHeartFill").gameObject;
        }
        
        protected override void OnMenuOpen()
        {
            // Uses rect from Start, so Start must have run before the menu opens.
            rect.localPosition = new Vector3(rect.localPosition.x, countdownStartPosition + countdownOffset, rect.localPosition.z);

            base.OnMenuOpen();
            // Both are reset so the fill starts full, at 1.
            maxTime = time = ReviveManager.Instance.GetReviveTime();

            if(YesButtonPrice != null)
            {
                YesButtonPrice.text = ReviveManager.Instance.GetRevivePrice().ToString();
            }

            DOTween.Restart("OpenReviveScreen", true);
            DOTween.Restart("OpenReviveScreenOnly", true);

            AudioController.Play("secondChance");


            menuIsOpen = true;
            GetComponent<CanvasGroup>().interactable = true;
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            nonResponsiveTimer = 0;
            // Clicks on the video button are ignored until Update has counted past
            // nonResponsiveTime.
            responsive = false;
        }

        private void Update()
        {
            if(menuIsOpen && !waitingForAdToFinish) //Should only update when menu is open and are not lauching an ad
            {
                nonResponsiveTimer += Time.deltaTime;

                if (nonResponsiveTimer > nonResponsiveTime)
                    responsive = true;   

                // Unscaled time keeps the countdown running even if the game's time scale is zero;
                // the responsiveness timer above uses scaled time.
                time -= Time.unscaledDeltaTime;
                if (time < 0)
                {
                    time = 0;
                    // Running out of time is treated as a refusal.
                    OnClickRefuseRevive();
                }

                if (VideoButton != null && VideoButton.activeInHierarchy)
                {
                    // With maxTime 5 and time 3, the fill is 0.6.
                    VideoButton.GetComponentInChildren<Image>().fillAmount = time / maxTime;
                }

                if (YesButton != null && YesButton.activeInHierarchy)
                {
                    YesButton.GetComponentInChildren<Image>().fillAmount = time / maxTime;
                }
            }
        }

        void OnDestroy()
        {
            //Unsubscribe event
            GameEventManager.Instance.Unsubscribe("OnReviveAdWatched", OnAdWatched);
            GameEventManager.Instance.Unsubscribe("OnReviveAdClosedEarly", OnAdClosedEarly);
        }

        public void OnClickAcceptRevive()
        {
            AnalyticsManager.ReviveActivated(ReviveManager.Instance.GetRevivePrice());

            GameEventManager.Instance.Notify("OnPayEvent", new GameEventArgs(ReviveManager.Instance.GetRevivePrice()));
            GameEventManager.Instance.Notify("OnReviveAccepted", new GameEventArgs());
            
            // menuIsOpen is cleared so Update stops counting and cannot auto-refuse after the
            // choice.
            ReviveManager.Instance.DoCloseReviveMenu();
            menuIsOpen = false;
        }

        public void OnClickRefuseRevive()
        {
            GameEventManager.Instance.Notify("OnReviveRefused", new GameEventArgs());

            ReviveManager.Instance.DoCloseReviveMenu();
            menuIsOpen = false;
        }

        public void OnClickVideoButton()
        {
            // The flag blocks a second ad request while one is pending.
            if(!waitingForAdToFinish && responsive)
            {
                LoadingIndicatorController.Instance.ShowIndicator();
                Debug.Log("I wanna watch an ad! Sending request for video add.");

                // Freezes the countdown in Update until an ad callback clears it.
                waitingForAdToFinish = true;
                GameEventManager.Instance.Notify("OnReviveAdRequestEvent", new GameEventArgs());
                GameManager.instance.lastInterstitialTime = Time.time;
                // The parameterless overloads serve as the ad callbacks; the two-argument ones
                // handle the subscribed game events.
                Ad.Instance.PlayRewardAd(OnAdWatched, OnAdClosedEarly);
                AudioController.Stop("secondChance");
            }
        }

        public void OnAdClosedEarly()
        {
            OnAdClosedEarly(null, null);
        }

        public void OnAdClosedEarly(object sender, GameEventArgs args)
        {
            // Cleared so the countdown could resume if the menu stayed open.
            waitingForAdToFinish = false;

            GameEventManager.Instance.Notify("OnReviveUnsuccessful", new GameEventArgs());

            ReviveManager.Instance.DoCloseReviveMenu();
            menuIsOpen = false;
        }

        public void OnAdWatched()
        {
            OnAdWatched(null, null);
        }

        public void OnAdWatched(object sender, GameEventArgs args)
        {            
            // The countdown object is shown only if the player asks for it after a watched ad.
            if(Player.Instance.ShouldShowCountDown())
            {
                EnableCountDownObject();
            }
            waitingForAdToFinish = false;
           
            GameEventManager.Instance.Notify("OnReviveAccepted", new GameEventArgs());

            ReviveManager.Instance.DoCloseReviveMenu();
            menuIsOpen = false;
        }

        public void SetVideoButton(bool state)
        {
            VideoButton.SetActive(state);
        }

        public void SetStatus(CanDoRevive status)
        {
            switch (status)
            {
                case CanDoRevive.Yes:
                    if (StatusText != null)
                    {
                        StatusText.text = "Revive"; 
                    }
                    break;
                case CanDoRevive.YesHighScore:
                    StatusText.text = "Almost new highscore";
                    int curr = ReviveManager.Instance.CurrentScore;
                    int high = ReviveManager.Instance.HighScore;

                    StatusBarText.text = curr + "/" + high;

                    // With current 45 and high 50 the bar reads "45/50" and the slider 0.9; the
                    // clamp keeps a score above the target at 1.
                    StatusSlider.value = Mathf.Clamp01((float)curr / high);
                    break;
                case CanDoRevive.YesChallenge:
                    StatusText.text = "Almost completed challenge";
                    int currChallenge = ReviveManager.Instance.CurrentChallengeValue;
                    int highChallenge = ReviveManager.Instance.CurrentChallengeRequired;

                    StatusBarText.text = currChallenge + "/" + highChallenge;

                    StatusSlider.value = Mathf.Clamp01((float)currChallenge / highChallenge);
                    break;
                default:
                    break;
            }
        }
    }
}
