/*
 * Settings menu screen that mirrors two audio mixer group settings into UI toggles, passes toggle
 * changes back to them, and opens store and social links. Start runs the base DoStart and then
 * copies each mixer group's isOn into its toggle, so the toggles show the current state when the
 * screen appears. The social buttons start coroutines that open one URL, wait, then open a second.
 * The Twitter path skips its second URL when OnApplicationPause has set hasLeftApp in the
 * meantime, and that flag is the only state the methods share.
 */
using Alrenix.Framework;
using Alrenix.Framework.Menu;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Alrenix.Framework.Menu
{
    public class MenuSettings : MenuScreenBase
    {
        public AudioMixerGroupSettings SFX_mixerGroupSettings;
        public AudioMixerGroupSettings Music_mixerGroupSettings;

        [Header("Sound Toggles")]
        public Toggle SFX_toggle;
        public Toggle Music_toggle;

        [Header("Social Media")]
        public string TwitterURL;
        public string TwitterPage;
        public string FacebookURL;
        public string FacebookPage;

        #region Setup
        // Use this for initialization
        void Start()
        {
            Debug.unityLogger.Log("MenuSettings.Start...");

            DoStart();

            // Setting isOn can fire the toggle's onValueChanged. If that event is wired to the
            // handlers below, the same value is passed back to ValueChanged.
            SFX_toggle.isOn = SFX_mixerGroupSettings.isOn;
            Music_toggle.isOn = Music_mixerGroupSettings.isOn;
        }
        #endregion

        #region Button Functions
        public void OnButtonPressedSound(bool value)
        {
            Debug.unityLogger.Log("SoundButtonClicked...");

            SFX_mixerGroupSettings.ValueChanged(value);
        }

        public void OnButtonPressedMusic(bool value)
        {
            Debug.unityLogger.Log("MusicButtonClicked...");

            Music_mixerGroupSettings.ValueChanged(value);
        }

        public void OnButtonPressedRateUs()
        {
            // Opens the store page for this app's own bundle identifier, as returned by
            // NPBinding.Utility.
            NPBinding.Utility.OpenStoreLink(NPBinding.Utility.GetBundleIdentifier());
        }

        public void OnButtonPressedLikeUs()
        {
            StartCoroutine(OpenFacebookPage());
        }

        public void OnButtonPressedFollowUs()
        {
            StartCoroutine(OpenTwitterPage());
        }

        IEnumerator OpenFacebookPage()
        {
            // FacebookURL is opened 0.3 seconds later in every case, whether or not the first call
            // left the app.
            Application.OpenURL(FacebookPage);
            yield return new WaitForSeconds(0.3f);
            Application.OpenURL(FacebookURL);
        }

        IEnumerator OpenTwitterPage()
        {
            // Cleared before opening so that only a pause during the one-second wait counts. If a
            // pause happened, the fallback TwitterURL is not opened and the flag is reset for next
            // time.
            hasLeftApp = false;
            Application.OpenURL(TwitterPage);
            yield return new WaitForSeconds(1);

            if(hasLeftApp)
            {
                hasLeftApp = false;
                yield break;
            }

            Application.OpenURL(TwitterURL);
        }

        public void OnButtonPressedRemoveAds()
        {
            Debug.unityLogger.Log("RemoveAdsButtonClicked...");
            CloseMenu();
        }

        public void OnButtonPressedRestorePurchases()
        {
        }
        #endregion

        private void FadeAudioMixerGroup(AudioMixerGroup group)
        {
        }

        /// <summary>
        /// Set by OnApplicationPause, cleared when OpenTwitterPage starts and read by it a second
        /// later.
        /// </summary>
        bool hasLeftApp = false;
        private void OnApplicationPause()
        {
            Debug.Log("Pause............3");
            hasLeftApp = true;
        }
    }
}
