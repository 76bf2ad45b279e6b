/*
 * Runs the character selection menu, where the player either fixes one character or leaves the
 * game to pick one at random, and can spend currency to unlock a random new character. Start
 * restores the chosen character ID and the random-mode flag from ES2 storage, and DoCloseMenu
 * writes both back. The buy path runs UnlockCurrencyForCharacter, then UnlockCharacterCoroutine,
 * which waits for the unlock machine, raises the price up to a cap and refreshes the button. The
 * unlocked character is held in lastUnlockedCharacter until GetSelectedCharacter hands it out once
 * in random mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alrenix.Framework;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Events;
using Alrenix.Framework.Stats;
using Alrenix.StackJump.UI;
using Alrenix.StackJump.Themes;
using Alrenix.StackJump.Gameplay;

namespace Alrenix.Module.Character
{
	public class CharacterSelect : MenuScreenBase
	{
        [Header("Character Select")]
        CharacterItem lastUnlockedCharacter;

        CharacterItem selectedCharacter;
        public CharacterItem SelectedCharacter
        {
            get { return selectedCharacter; }
            set
            {
                // Only stores the value; theme and scroll updates happen at the call sites.
                selectedCharacter = value;
            }
        }

        public UnityEngine.UI.Switch SelectRandomCharacterSwitch;

        bool selectRandomCharacter;
        public bool SelectRandomCharacter
        {
            get
            {
                return selectRandomCharacter;
            }
            // The switch is written only when it differs from the new value, and
            // SelectRandomCharacterSwitch must be assigned because it is read on every set.
            set
            {
                bool wasRandom = selectRandomCharacter;
                selectRandomCharacter = value;

                if (SelectRandomCharacterSwitch.isOn != value)
                {
                    SelectRandomCharacterSwitch.isOn = value;
                }

                // Only a change from random to fixed takes the character currently shown in the
                // panel as the selection and reapplies the theme.
                if (wasRandom && !value)
                {
                    SelectedCharacter = panel.GetCurrentCharacterItem();
                    ThemeBuilder.instance.handleTheme(false, true);
                }
            }
        }

        public GameObject CharacterBuyButton;
        public UnityEngine.UI.Text CharacterBuyText;

        [System.Serializable]
        public struct RecolorObject
        {
            public UnityEngine.UI.Graphic graphic;
            public bool activeColorTheme;
            public Color activeColor;
            public Color inactiveColor;
        }
        public RecolorObject[] ButtonRecolors;

        public AlrenixAnimator CharacterBuyAnimation;

        public bool isOn = false;
        public CharacterSelectPanel panel;
        public CharacterSelectScroll scroll;
        public UnityEngine.UI.Text characterUnlockedText;

        public static CharacterSelect instance;

		void Awake ()
        {
            // The static instance is assigned here so other components can reach this menu.
            instance = this;
            SelectedCharacter = null;
        }

        private void Start()
        {
            DoStart();

            // The property is used so the switch follows the loaded value. Because the backing
            // field starts false, the random-to-fixed branch in the setter cannot fire from here.
            // With nothing saved, random mode defaults to on.
            if (ES2.Exists("SelectedCharacterRandom"))
            {
                SelectRandomCharacter = ES2.Load<bool>("SelectedCharacterRandom");
            }
            else
            {
                SelectRandomCharacter = true;
            }

            //set current character from menu
            int id = CharacterManager.Instance.CharacterSettings.DefaultCharacters[0].ID;

            if (ES2.Exists("SelectedCharacter"))
            {
                id = ES2.Load<int>("SelectedCharacter");
            }

            SelectedCharacter = CharacterManager.Instance.CharacterSettings.GetCharacterFromID(id);

            // The theme is built from the restored character before the player opens this menu.
            ThemeBuilder.instance.handleTheme(true, true, SelectedCharacter);

            if (CharacterBuyText != null)
            {
                CharacterBuyText.text = CharacterManager.Instance.CharacterBuyCost.ToString();
            }

        }

        /// <summary>
        /// Seconds left before another purchase is accepted. Update counts it down while it is at
        /// least zero, so it settles just below zero rather than exactly at zero.
        /// </summary>
        float buyButtonDelay = 0f;

        private void Update()
        {          
            if (buyButtonDelay >= 0f)
            {
                buyButtonDelay -= Time.deltaTime;
            }
        }

        protected override void OnMenuOpen()
        {
            // Any existing player object is destroyed when this menu opens, and the reference is
            // cleared even if the object was already gone.
            if (Player.Instance != null && Player.Instance.gameObject != null)
            {
                Destroy(Player.Instance.gameObject);
            }
            Player.Instance = null;
            lastUnlockedCharacter = null;

            CharacterHolder.instance.gameObject.SetActive(true);
            SetCharacterBuyButtonState();

            Camera.main.GetComponent<CameraFollow>().StartAnimationFromCurrentPosition("toCharacterSelect");
            isOn = true;

            if (CharacterBuyButton != null)
            {
                CharacterBuyButton.transform.localEulerAngles = Vector3.zero;
            }

            // Invoke finds the method by its name string, so renaming PlayDelayed would silently
            // stop the swoosh sound.
            Invoke("PlayDelayed", 0.05f);
            UpdateAmountUnlockedText();

            CharacterSelectPanel.Instance.OnMenuOpen();
        }

        private void PlayDelayed()
        {
            AudioController.Instance.PlaySound("menuSwoosh");
        }

        public void DoCloseMenu()
        {
            // SelectedCharacter must be non-null here, or reading its ID throws before the menu
            // closes.
            ES2.Save<int>(SelectedCharacter.ID, "SelectedCharacter");
            ES2.Save<bool>(SelectRandomCharacter, "SelectedCharacterRandom");

            scroll.DisableScroll();
            CharacterHolder.instance.gameObject.SetActive(false);
            CloseMenu();
            Camera.main.GetComponent<CameraFollow>().StartAnimationFromCurrentPosition("toMainMenu");

            isOn = false;

            // Passing null with false to the panel coroutine resets the challenge description on
            // the way out.
            StartCoroutine(panel.UpdateChallengeDescription(null, false));
            RefreshCharacter();
        }

        public void RefreshCharacter()
        {
            if (ThemeBuilder.instance && ThemeBuilder.instance.currentChar != null)
            {
                if (SelectRandomCharacter)
                {
                    // In random mode the scroll is moved to whatever character the theme is
                    // currently using, so reopening the menu shows that character.
                    selectedCharacter = ThemeBuilder.instance.currentChar;
                    scroll.GoToCharacterID(panel.GetCharacterArrayPos(selectedCharacter), true);
                }
            }
        }

        public CharacterItem GetSelectedCharacter()
        {
            // In random mode this returns the last unlocked character once, then null on later
            // calls until another unlock. In fixed mode it falls back to the first default
            // character when none is set, and stores that fallback.
            if (SelectRandomCharacter)
            {              
                if (lastUnlockedCharacter != null)
                {
                    CharacterItem temp = lastUnlockedCharacter;
                    lastUnlockedCharacter = null;
                    return temp;
                }
                else
                {
                    return null;                   
                }
            }
            else
            {
                if (SelectedCharacter == null)
                {
                    SelectedCharacter = CharacterManager.Instance.CharacterSettings.DefaultCharacters[0];
                }

                return SelectedCharacter;
            }
        }

        public CharacterItem GetRandomCharacter()
        {
            CharacterItem[] characters = CharacterManager.Instance.GetUnlockedCharacters();

            // With more than one unlocked character, draws repeat until the result differs from
            // SelectedCharacter. For example, with A, B and C unlocked and B selected, draws
            // continue until A or C comes up. With exactly one unlocked character, that character
            // is returned.
            if (characters.Length > 1)
            {
                CharacterItem randomChar;
                do
                {
                    randomChar = characters[Random.Range(0, characters.Length)];
                } while (randomChar == SelectedCharacter);
                return randomChar;
            }
            else
            {
                return characters[Random.Range(0, characters.Length)];
            }
        }

        public void ToggleRandomCharacter(bool setting)
        {
            Debug.Log("Random character set: " + setting);
            SelectRandomCharacter = setting;
        }

        public bool CanAffordCharacterBuy()
        {
            Stat totalCurrency = StatManager.Instance.GetStatFromName("TotalCurrency");
            // Both conditions must hold: some character is still locked, and the TotalCurrency
            // stat can cover the current price.
            if (CharacterManager.Instance.CanUnlockRandomCharacter() &&
                totalCurrency.CanSpendCurrency(CharacterManager.Instance.CharacterBuyCost))
            {
                
                return true;
            }

            return false;
        }

        public void UnlockCharacterForCurrency()
        {
            // While the delay is still positive, repeated presses are ignored.
            if (buyButtonDelay > 0f)
                return;

            // The delay is set before any check, so even a failed purchase blocks the button for
            // three seconds.
            buyButtonDelay = 3f; //set seconds to wait before machine has unlocked a new character, so the unlocker does not try process new unlocks while current is running

            Stat totalCurrency = StatManager.Instance.GetStatFromName("TotalCurrency");
            // Read before spending, so the logs on both branches show the amount the player had
            // before the purchase.
            int playerCurrency = totalCurrency.value.GetValue<int>();

            if (CharacterManager.Instance.CanUnlockRandomCharacter())
            {
                if (!totalCurrency.TrySpendCurrency(CharacterManager.Instance.CharacterBuyCost))
                {
                    Debug.Log("Could not unlock character; player has too little currency: required " +
                            CharacterManager.Instance.CharacterBuyCost + ", available " + playerCurrency);
                    return;
                }
                else
                {
                    Debug.Log("Sufficient currency to buy character: required " +
                            CharacterManager.Instance.CharacterBuyCost + ", available " + playerCurrency);
                    Debug.Log("Bought character; currency now available is " + totalCurrency.value.GetValue<int>());
                    StartCoroutine(UnlockCharacterCoroutine());
                }
            }
            else
            {
                Debug.Log("Could not unlock character; no characters to unlock!");
                return;
            }
        }

        IEnumerator UnlockCharacterCoroutine()
        {
            // Menu input is disabled while the unlock machine runs and re-enabled after the price
            // update.
            CharacterItem character = CharacterManager.Instance.UnlockRandomCharacter(-1, true);
            if (character != null)
            {
                //play the sound
                AudioController.Instance.PlaySound("characterUnlocking");
                
                GetComponent<CanvasGroup>().interactable = false;
                yield return new WaitWhile(() => CharacterUnlockMachine.Instance.IsActive);

                scroll.GoToCharacterID(panel.GetCharacterArrayPos(character), false);
                scroll.scrollTarget = character;

                //after finishing unlocking, increase price of character buy
                CharacterManager.Instance.CharacterBuyCost += CharacterManager.Instance.CharacterSettings.PriceItem.GetPrice("IncreasePrice");
                CharacterManager.Instance.CharacterBuyCost = Mathf.Min(CharacterManager.Instance.CharacterBuyCost, CharacterManager.Instance.CharacterSettings.PriceItem.GetPrice("MaxPrice"));
                CharacterBuyText.text = CharacterManager.Instance.CharacterBuyCost.ToString();

                GameEventManager.Instance.Notify("OnCharacterUnlock", new GameEventArgs(1));
                GetComponent<CanvasGroup>().interactable = true;
            }

            // This is assigned even when no character was unlocked, so the field can be left null.
            lastUnlockedCharacter = character;

            UpdateAmountUnlockedText();
            SetCharacterBuyButtonState();
        }

        /// <summary>
        /// When nothing remains to unlock, the button is hidden. Otherwise it is shown, made
        /// interactable only if affordable, animated or reset to match, and recoloured.
        /// </summary>
        void SetCharacterBuyButtonState()
        {
            if (CharacterBuyButton == null)
            {
                return;
            }

            if (!CharacterManager.Instance.CanUnlockRandomCharacter())
            {
                CharacterBuyButton.SetActive(false);
            }
            else
            {
                bool canAfford = CanAffordCharacterBuy();
                CharacterBuyButton.GetComponent<UnityEngine.UI.Button>().interactable = canAfford;
                CharacterBuyButton.SetActive(true);

                if (canAfford)
                {
                    CharacterBuyAnimation.DoAnimate();
                }
                else
                {
                    // When the player cannot afford a character, the animation is finished,
                    // stopped and reset so the button rests in its idle pose.
                    CharacterBuyAnimation.FinishAnimation(CharacterBuyAnimation.animationWrapper, false);
                    CharacterBuyAnimation.StopAnimation(null);
                    CharacterBuyAnimation.ResetAnimation(CharacterBuyAnimation.animationWrapper);
                }

                for (int i = 0; i < ButtonRecolors.Length; i++)
                {
                    // An unaffordable button uses inactiveColor. An affordable one uses the active
                    // theme's levelCompleteColor when activeColorTheme is set, and activeColor
                    // otherwise.
                    ButtonRecolors[i].graphic.color = canAfford ? ButtonRecolors[i].activeColorTheme ? ThemeBuilder.instance.getActiveTheme().levelCompleteColor : ButtonRecolors[i].activeColor : ButtonRecolors[i].inactiveColor;
                }
            }
        }

        void UpdateAmountUnlockedText()
        {
            characterUnlockedText.text = GetUnlockRateText();
        }

        public string GetUnlockRateText()
        {
            int unlocked = CharacterManager.Instance.GetUnlockedCount(true);
            int total = CharacterManager.Instance.GetUnlockableTotal(true);

            // Builds the counter text from the two counts. For example, 7 unlocked out of 20 gives
            // "7/20".
            return (unlocked.ToString() + "/" + total.ToString());
        }
    }
}
