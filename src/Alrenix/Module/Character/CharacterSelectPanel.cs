/*
 * Builds and drives the character carousel. Reload clears the scroll content and the 3D holder,
 * then creates one UI panel per configured character, with a divider wherever the category
 * changes. It also spawns a display model for each character and records one horizontal snap
 * offset per character, which it hands to the scroll. Each frame, Update asks the scroll which
 * snap is nearest, scales the newly centred model up and the previous one back, selects the
 * centred character if it is unlocked, and may switch the theme to that character's category. The
 * UpdateChallengeDescription coroutine fades the challenge overview out and, for a locked
 * character, fills in its progress and fades it back in. Panels, models and snap points are all
 * built in the order of the settings' Characters list, so a snap index doubles as a list index.
 */
using I2.Loc;
using DG.Tweening;
using Alrenix.Framework.Stats;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alrenix.StackJump.Themes;
using Alrenix.StackJump.UI;

namespace Alrenix.Module.Character
{
    public class CharacterSelectPanel : Alrenix.Framework.Utility.Singleton<CharacterSelectPanel>
    {
        /// <summary>
        /// Parent of the per-character UI panels and dividers. GetCurrentCharacterItem reads its
        /// RectTransform offsetMin.x as the scroll position.
        /// </summary>
        public GameObject scrollBar;
        public GameObject characterPrefab;
        public GameObject dividerPrefab;
        /// <summary>
        /// Instantiated under every display model in Reload. It must have children named
        /// challengeText and progressBar.
        /// </summary>
        public GameObject CharacterNameTag;

        /// <summary>
        /// The unlocked material only goes on preview images. The locked material goes on preview
        /// images too, and when Use3DModel is on, its shader and colours are copied into every
        /// material of a locked model.
        /// </summary>
        public Material unlockedCharacterMaterial;
        public Material lockedCharacterMaterial;
        /// <summary>
        /// When true, each panel's image is scaled to zero and a 3D copy of the character model is
        /// shown instead. When false, preview sprites are used.
        /// </summary>
        public bool Use3DModel = true;
        /// <summary>
        /// Optional. When set, Update writes the selected character's description term into it
        /// every frame.
        /// </summary>
        public Localize tempDescriptionText;

        /// <summary>
        /// Must contain children named progressBar (which holds progressText and progressBarFill)
        /// and challengeText. UpdateChallengeDescription finds these by name.
        /// </summary>
        public GameObject challengeOverview;
        /// <summary>
        /// Shrunk with the fade-out settings and regrown with the fade-in settings on each
        /// challenge change. The fade-out waits on the tween of the last entry.
        /// </summary>
        public Transform[] objectsToScale;
        /// <summary>
        /// Character whose model is currently scaled up and whose challenge is shown. Update
        /// compares it with the centred character to detect a change.
        /// </summary>
        CharacterItem showingChallenge;

        /// <summary>
        /// Category of the centred character, taken only when the scroll has no pending target. It
        /// is compared with the current theme.
        /// </summary>
        int lastSelectedId = -1;

        public CharacterSelect menuCharacter;

        /// <summary>
        /// These DOTween components act only as settings holders. Their end value, duration, delay
        /// and ease are read and replayed on other transforms.
        /// </summary>
        public DOTweenAnimation scaleUpAnimation;
        public DOTweenAnimation scaleBackAnimation;
        public DOTweenAnimation challengeFadeIn;
        public DOTweenAnimation challengeFadeOut;

        /// <summary>
        /// True while the overview shows a locked character's progress, so the next update must
        /// fade it out before changing its content.
        /// </summary>
        bool challengeActive;
        bool hasStarted;

        /// <summary>
        /// Keyed by character ID, not list position. Each Reload rebuilds it from scratch.
        /// </summary>
        Dictionary<int, CharacterPanelItem> characterPanels;

        void Start()
        {
            hasStarted = true;
            Reload();
        }

        protected override void AwakeSingleton()
        {

        }

        /// <summary>
        /// True only when this object and all its parents are active.
        /// </summary>
        public bool IsAvailable()
        {
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Unity calls OnEnable before Start on first activation, so the first build is left to
        /// Start and only later re-enables rebuild.
        /// </summary>
        void OnEnable()
        {
            if (hasStarted)
            {
                Reload();
            }
        }

        /// <summary>
        /// Kills any scale tween still running on the model without completing it, so a quick
        /// change of selection doesn't leave two scale tweens fighting. It then replays dot's scale
        /// settings, using dot's custom curve when the ease is INTERNAL_Custom. The item must have
        /// a panel with a model.
        /// </summary>
        void StartAnimationOnCharacter(CharacterItem item, DOTweenAnimation dot)
        {
            characterPanels[item.ID].Model.transform.DOKill(false);
            if (dot.easeType == Ease.INTERNAL_Custom)
            {
                characterPanels[item.ID].Model.transform.DOScale(dot.endValueV3, dot.duration).SetEase(dot.easeCurve).SetDelay(dot.delay).SetAutoKill(true).Play();
            }
            else
            {
                characterPanels[item.ID].Model.transform.DOScale(dot.endValueV3, dot.duration).SetEase(dot.easeType).SetDelay(dot.delay).SetAutoKill(true).Play();
            }
        }

        /// <summary>
        /// Runs only while the select menu is on. The centred character is recomputed from the
        /// scroll position on every call.
        /// </summary>
        void Update()
        {
            if (GetCurrentCharacterItem() != null && CharacterSelect.instance.isOn)
            {
                // A new character reached the centre: shrink the previous one, grow the new one
                // and refresh the challenge overview.
                if (showingChallenge != GetCurrentCharacterItem() && GetCurrentCharacterItem() != null)
                {
                    if (showingChallenge != null)
                    {
                        StartAnimationOnCharacter(showingChallenge, scaleBackAnimation);
                    }
                    showingChallenge = GetCurrentCharacterItem();
                    StartAnimationOnCharacter(showingChallenge, scaleUpAnimation);
                    StartCoroutine(UpdateChallengeDescription(showingChallenge));
                }

                // Locked characters can be browsed but never become the selected character. The
                // selection stays on the last unlocked character passed.
                if (CharacterManager.InstanceExists() && GetCurrentCharacterItem() != null && CharacterManager.Instance.UnlockData[GetCurrentCharacterItem().ID].CharacterUnlocked)
                {
                    menuCharacter.SelectedCharacter = GetCurrentCharacterItem();
                }

                // Shows the selected character's description, which differs from the centred one
                // when the centred character is locked.
                if (tempDescriptionText != null)
                {
                    tempDescriptionText.SetTerm(menuCharacter.SelectedCharacter.DescriptionTermData);
                }

                // While the scroll is still heading to a target character, the theme is left
                // alone. Once the scroll clears the target, the centred character's category is
                // applied if it differs from the current theme.
                if (CharacterSelect.instance.scroll.scrollTarget == null)
                {
                    lastSelectedId = GetCurrentCharacterItem().CategoryInt;
                    if (lastSelectedId != ThemeBuilder.instance.getTheme())
                    {
                        ThemeBuilder.instance.handleTheme(false, true, GetCurrentCharacterItem());
                    }
                }
            }
        }

        /// <summary>
        /// Waits 0.1 s before scaling the centred model. Invoke finds the method by its name
        /// string, so the string must match ScaleUpCurrentCharacterDelayed.
        /// </summary>
        public void OnMenuOpen()
        {
            Invoke("ScaleUpCurrentCharacterDelayed", 0.1f);
        }

        void ScaleUpCurrentCharacterDelayed()
        {
            StartAnimationOnCharacter(GetCurrentCharacterItem(), scaleUpAnimation);
        }

        /// <summary>
        /// Works in up to two stages. If the overview is active, it first shrinks objectsToScale
        /// and waits for that. It then fills the overview for character. With useDelay false the
        /// shrink has zero duration, but the coroutine still waits for its tween.
        /// </summary>
        public IEnumerator UpdateChallengeDescription(CharacterItem character, bool useDelay = true)
        {
            if (challengeActive)
            {
                // Reset to full size first, so the shrink always starts from the same scale even
                // after an interrupted fade-in.
                for (int i = 0; i < objectsToScale.Length; i++)
                {
                    objectsToScale[i].DOKill(false);
                    objectsToScale[i].localScale = Vector3.one;
                }

                float delay = 0;

                if (useDelay)
                {
                    delay = challengeFadeOut.duration;
                }

                // Only the last tween is kept. All the tweens share one duration, so waiting on it
                // waits for them all.
                Tweener tween = null;

                for (int i = 0; i < objectsToScale.Length; i++)
                {
                    if (challengeFadeOut.easeType == Ease.INTERNAL_Custom)
                    {
                        tween = objectsToScale[i].DOScale(challengeFadeOut.endValueFloat, delay).SetEase(challengeFadeOut.easeCurve).SetAutoKill(true);
                    }
                    else
                    {
                        tween = objectsToScale[i].DOScale(challengeFadeOut.endValueFloat, delay).SetEase(challengeFadeOut.easeType).SetAutoKill(true);
                    }
                }

                yield return tween.WaitForCompletion();
            }

            // A null character leaves the overview shrunk and marks it inactive.
            if (character == null)
            {
                challengeActive = false;
                yield break;
            }

            Localize localize = challengeOverview.GetComponentInChildren<Localize>();

            // Locked: show progress toward the unlock requirement as text and as a fill fraction.
            // For example, a stat value of 30 against a target of 120 gives "30 / 120" and a fill
            // of 0.25.
            if (!CharacterManager.Instance.UnlockData[character.ID].CharacterUnlocked)
            {
                challengeOverview.transform.Find("progressBar").gameObject.SetActive(true);
                if (character.UnlockRequirement && character.Statistic != "TopScore")
                {
                    challengeOverview.transform.Find("progressBar").Find("progressText").GetComponentInChildren<Text>().text = StatManager.Instance.GetStatValue(character.Statistic).GetValue<int>().ToString() + " / " + character.Value.ToString();
                    challengeOverview.transform.Find("progressBar").Find("progressBarFill").GetComponent<Image>().fillAmount = (float)StatManager.Instance.GetStatValue(character.Statistic).GetValue<int>() / (float)character.Value;
                }
                else
                {
                    challengeOverview.transform.Find("progressBar").Find("progressText").GetComponentInChildren<Text>().text = StatManager.Instance.GetStatValue(character.Statistic).GetValue<int>().ToString() + " / " + character.Value.ToString();
                    challengeOverview.transform.Find("progressBar").Find("progressBarFill").GetComponent<Image>().fillAmount = (float)StatManager.Instance.GetStatValue(character.Statistic).GetValue<int>() / (float)character.Value;
                }
                // The Localize component is passed by ref so the character sets its own unlock
                // description term on it.
                character.SetUnlockDescription(ref localize);
                challengeActive = true;

                // Each object restarts from zero scale and grows with the fade-in settings, after
                // any running tween is killed.
                for (int i = 0; i < objectsToScale.Length; i++)
                {
                    objectsToScale[i].DOKill(false);
                    objectsToScale[i].localScale = Vector3.zero;
                    if (challengeFadeIn.easeType == Ease.INTERNAL_Custom)
                    {
                        objectsToScale[i].DOScale(challengeFadeIn.endValueFloat, challengeFadeIn.duration).SetEase(challengeFadeIn.easeCurve).SetAutoKill(true);
                    }
                    else
                    {
                        objectsToScale[i].DOScale(challengeFadeIn.endValueFloat, challengeFadeIn.duration).SetEase(challengeFadeIn.easeType).SetAutoKill(true);
                    }
                }
            }
            else
            {
                // Unlocked characters have no challenge, so the text is cleared and the bar
                // hidden.
                challengeOverview.transform.Find("challengeText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
                challengeOverview.transform.Find("progressBar").gameObject.SetActive(false);
                challengeActive = false;
            }


            yield return null;
        }

        /// <summary>
        /// Rebuilds the whole carousel from the settings. Unity defers Destroy to the end of the
        /// frame, so the old children still exist while the new ones are created.
        /// </summary>
        public void Reload()
        {
            CharacterItem[] characters = CharacterManager.Instance.CharacterSettings.Characters.ToArray();

            characterPanels = new Dictionary<int, CharacterPanelItem>();

            foreach (Transform t in scrollBar.transform)
            {
                Destroy(t.gameObject);
            }

            foreach (Transform t in CharacterHolder.instance.transform)
            {
                Destroy(t.gameObject);
            }

            // -1 means no category yet, so no divider goes before the first panel.
            int currentCategory = -1;

            float currentPos = 0;

            List<float> snaps = new List<float>();
            CharacterPanelItem[] cpiCache = new CharacterPanelItem[characters.Length];

            for (int i = 0; i < characters.Length; i++)
            {
                CharacterItem c = characters[i];

                // A category change inserts a divider and adds 100 to the offset, and each panel
                // takes 400. For example, categories 0, 0, 1 give snaps 0, 400 and 900.
                if (currentCategory >= 0 && c.CategoryInt != currentCategory)
                {
                    GameObject divider = Instantiate(dividerPrefab, scrollBar.transform);
                    divider.SetActive(true);
                    divider.transform.localScale = Vector3.one;
                    divider.transform.localPosition = new Vector3(divider.transform.localPosition.x, divider.transform.localPosition.y, 0);
                    currentPos += 100;
                }
                GameObject panel = Instantiate(characterPrefab, scrollBar.transform);
                panel.SetActive(true);
                panel.transform.localScale = Vector3.one;
                panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y, 0);

                // The snap is recorded before the offset advances, so it marks where this panel
                // starts.
                snaps.Add(currentPos);

                currentPos += 400;

                CharacterPanelItem item = panel.GetComponent<CharacterPanelItem>();

                if (CharacterManager.Instance.UnlockData[c.ID].CharacterUnlocked)
                {
                    item.charName = c.Name;

                    if (!Use3DModel)
                    {
                        item.Image.sprite = c.GetPreviewImage();
                    }
                    else
                    {
                        item.Image.transform.localScale = Vector3.zero;
                        // The source model is deactivated so the copy is created inactive. This
                        // lets its Player component be removed and its Rigidbody made kinematic
                        // before it is switched on. The source is reactivated afterwards.
                        c.Model.SetActive(false);
                        item.Model = GameObject.Instantiate(c.Model, CharacterHolder.instance.transform);
                        Destroy(item.Model.GetComponent<Alrenix.StackJump.Gameplay.Player>());
                        item.Model.GetComponent<Rigidbody>().isKinematic = true;
                        item.Model.SetActive(true);
                        c.Model.SetActive(true);
                    }

                    item.LikePanel.SetActive(false);
                    item.description.gameObject.SetActive(false);

                    if (unlockedCharacterMaterial != null)
                    {
                        item.Image.material = unlockedCharacterMaterial;
                    }
                }
                else
                {
                    if (c.UnlockRequirement)
                    {
                        item.unlockValue = c.Value;
                    }
                    item.charName = c.Name;

                    if (!Use3DModel)
                    {
                        // Categories flagged HideLockedCharacters show the shared hidden preview
                        // instead of the character's own image. The category is looked up by using
                        // CategoryInt as an index.
                        if (CharacterManager.Instance.CharacterSettings.GetCategoryFromID(c.CategoryInt).HideLockedCharacters)
                        {
                            item.Image.sprite = CharacterManager.Instance.CharacterSettings.HiddenCharacterPreview;
                        }
                        else
                        {
                            item.Image.sprite = c.GetPreviewImage();
                        }
                    }
                    else
                    {
                        item.Image.transform.localScale = Vector3.zero;
                        c.Model.SetActive(false);
                        item.Model = GameObject.Instantiate(c.Model, CharacterHolder.instance.transform);
                        Destroy(item.Model.GetComponent<Alrenix.StackJump.Gameplay.Player>());
                        // Reading materials gives this copy its own material instances, so
                        // recolouring them leaves the source model's shared materials unchanged.
                        // Colour properties are copied only when both materials have them.
                        var skinnedMeshRenderers = item.Model.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                        foreach (var skinnedMeshRenderer in skinnedMeshRenderers)
                        {
                            for (int j = 0; j < skinnedMeshRenderer.materials.Length; j++)
                            {
                                skinnedMeshRenderer.materials[j].shader = lockedCharacterMaterial.shader;

                                if (skinnedMeshRenderer.materials[j].HasProperty("_Color") && lockedCharacterMaterial.HasProperty("_Color"))
                                {
                                    skinnedMeshRenderer.materials[j].color = lockedCharacterMaterial.color;
                                }

                                if (skinnedMeshRenderer.materials[j].HasProperty("_UnlitColor") && lockedCharacterMaterial.HasProperty("_UnlitColor"))
                                {
                                    skinnedMeshRenderer.materials[j].SetColor("_UnlitColor", lockedCharacterMaterial.GetColor("_UnlitColor"));
                                }
                            }
                        }

                        // The same recolouring is applied to non-skinned meshes.
                        var meshRenderers = item.Model.GetComponentsInChildren<MeshRenderer>(true);
                        foreach (var meshRenderer in meshRenderers)
                        {
                            for (int j = 0; j < meshRenderer.materials.Length; j++)
                            {
                                meshRenderer.materials[j].shader = lockedCharacterMaterial.shader;

                                if (meshRenderer.materials[j].HasProperty("_Color") && lockedCharacterMaterial.HasProperty("_Color"))
                                {
                                    meshRenderer.materials[j].color = lockedCharacterMaterial.color;
                                }

                                if (meshRenderer.materials[j].HasProperty("_UnlitColor") && lockedCharacterMaterial.HasProperty("_UnlitColor"))
                                {
                                    meshRenderer.materials[j].SetColor("_UnlitColor", lockedCharacterMaterial.GetColor("_UnlitColor"));
                                }
                            }
                        }

                        item.Model.GetComponent<Rigidbody>().isKinematic = true;
                        item.Model.SetActive(true);
                        c.Model.SetActive(true);
                    }

                    // The like-to-unlock character, matched by reference, shows the like panel.
                    // Other locked characters show the description only when both the main-targets
                    // text and their description term are non-empty.
                    bool isLikeToUnlock = (CharacterManager.Instance.CharacterSettings.LikeToUnlockCharacter == c);
                    string maintargetText = item.description.GetMainTargetsText();

                    if (isLikeToUnlock)
                    {
                        item.description.gameObject.SetActive(false);
                        item.LikePanel.SetActive(true);
                    }
                    else if (maintargetText.Length > 0 && c.DescriptionTermData.Length > 0)
                    {
                        item.description.gameObject.SetActive(true);
                        item.LikePanel.SetActive(false);
                    }
                    else
                    {
                        item.description.gameObject.SetActive(false);
                        item.LikePanel.SetActive(false);
                    }

                    if (lockedCharacterMaterial != null)
                    {
                        item.Image.material = lockedCharacterMaterial;
                    }

                    // Locked previews are tinted black.
                    item.Image.color = Color.black;
                }

                currentCategory = c.CategoryInt;

                // Init runs only after the name, unlock value and image have been set.
                item.Init();


                cpiCache[i] = item;

                characterPanels.Add(c.ID, item);
            }

            // The second pass places models at x = snap / spacing * 3, where spacing is the first
            // gap. For example, snaps 0, 400 and 900 put the models at x 0, 3 and 6.75, matching
            // the holder offset the scroll applies. This needs at least two characters and a model
            // on every panel.
            for (int i = 0; i < characters.Length; i++)
            {
                CharacterPanelItem item = cpiCache[i];

                float distance = snaps[1] - snaps[0];

                Destroy(item.Model.GetComponent<Animator>());

                item.Model.transform.localPosition = new Vector3(snaps[i] / distance * 3, 0, -8.7f);
                // Each model is turned 180° about Y. The name tag's own local 180° turn cancels
                // this, leaving the tag unrotated relative to the holder.
                item.Model.transform.localEulerAngles = Vector3.up * 180;

                GameObject nameTag = Instantiate(CharacterNameTag, item.Model.transform);

                nameTag.transform.localEulerAngles = Vector3.up * 180;

                nameTag.transform.localPosition = Vector3.zero;

                nameTag.transform.Find("challengeText").GetComponent<UnityEngine.UI.Text>().text = string.Empty;
                nameTag.transform.Find("progressBar").gameObject.SetActive(false);
            }


            // The snap list's indexes follow the Characters order, which GetCurrentCharacterItem
            // relies on.
            menuCharacter.scroll.SnapPoints = snaps;

            // Jumps straight to the selected character, refreshes the overview, then runs one
            // scroll step so the positions apply this frame.
            if (menuCharacter.SelectedCharacter != null && !menuCharacter.SelectRandomCharacter)
            {
                menuCharacter.scroll.GoToCharacterID(GetCharacterArrayPos(menuCharacter.SelectedCharacter), true);
            }
            else
            {
                menuCharacter.scroll.GoToCharacterID(GetCharacterArrayPos(menuCharacter.SelectedCharacter), true);
            }
            StartCoroutine(UpdateChallengeDescription(menuCharacter.SelectedCharacter));
            menuCharacter.scroll.ForceUpdate();
        }

        /// <summary>
        /// Maps the scroll offset to the nearest snap index and uses it directly as a Characters
        /// index. The clamp also turns the -1 returned for an empty snap list into 0.
        /// </summary>
        public CharacterItem GetCurrentCharacterItem()
        {
            if (menuCharacter == null || menuCharacter.scroll == null)
            {
                return null;
            }

            int index = menuCharacter.scroll.GetNearestID(scrollBar.GetComponent<RectTransform>().offsetMin.x);
            index = Mathf.Clamp(index, 0, CharacterManager.Instance.CharacterSettings.Characters.Count - 1);

            return (CharacterManager.Instance.CharacterSettings.Characters[index]);
        }

        /// <summary>
        /// Linear search by ID. Returns -1 when no character has that ID.
        /// </summary>
        public int GetCharacterArrayPos(CharacterItem ci)
        {
            for (int i = 0; i < CharacterManager.Instance.CharacterSettings.Characters.Count; i++)
            {
                if (CharacterManager.Instance.CharacterSettings.Characters[i].ID == ci.ID)
                {
                    return i;
                }
            }
            return -1;
        }

    }

}
