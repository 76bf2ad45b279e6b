/*
 * Keeps a saved player level that scales stack counts, score values and point counts, and drives a
 * progress slider and panel animations for it. Awake loads the saved level and turns leveling on
 * only when the player cohort string equals "LevelingProgression"; otherwise the progress bar is
 * hidden and the score members return fixed values. Start sizes the slider from the level, and
 * LevelProgress animates it toward a value. LevelUp increments and saves the level, and
 * UpdateProgressBar resizes and empties the slider for the current level. ShowPanel and HidePanel
 * shift registered UI objects and the revive countdown by a shared offset while the panel is up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Alrenix.Framework.Saving;
using Alrenix.Module.Revive;
using Alrenix.StackJump.Gameplay;
using Alrenix.StackJump.Level;

public class LevelingManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before then and refers to the most recently awakened
    /// instance.
    /// </summary>
    public static LevelingManager Instance;

    private bool levelingActive;
    private bool stillAlive;

    [Header("User Interface")]
    public GameObject progressBarParent;
    public Text currentLevelText;
    public Text nextLevelText;
    public Slider levelSlider;
    public ScoreIndicatorOffset[] objectsToMove;
    public DOTweenAnimation panelAnimation;
    public DOTweenAnimation levelupCircleAnimation;
    
    private const string currentLevelSaveKey = "LevelingManager-currentLevelSaveKey";
    
    private int currentLevel = 1;
    public int stacksOnStart = 5;
    public int stacksPerLevel = 2;
    public float distanceToMove = 50;

    [Header("Animations")]
    public float increaseDuration = 0.1f;

    [Header("Score Indicators")]
    public int pointsPerLevel = 25;
    [Tooltip("If an indicator is within this range of the current score on a level up it gets reset.")]
    public int levelUpResetRange = 10;

    public bool IsLevelingActive
    {
        get { return levelingActive; }
    }

    public bool IsStillAlive
    {
        // Reads false whenever leveling is inactive, whatever value was last set.
        get { return stillAlive && levelingActive; }
        set { stillAlive = value; }
    }

    public int BaseScore
    {
        get
        {
            if(levelingActive)
            {
                // At level 3 this gives 3; without leveling every call gives 1.
                return currentLevel;
            }
            return 1;
        }
    }
    public int PerfectJumpScore
    {
        get
        {
            if(levelingActive)
            {
                // Zero at level 1 and whenever leveling is inactive; level 4 gives 3.
                return currentLevel - 1;
            }
            return 0;
        }
    }

    public void UpdateIndicators()
    {
        if (!IsLevelingActive) {
            return;
        }

        var indicators = ScoreIndicator.indicators.Values;
        foreach (ScoreIndicator scoreIndicator in indicators)
        {
            // Resets any indicator less than levelUpResetRange ahead of the current score,
            // including ones behind it, since those give a negative difference; with range 10 and
            // score 40, an indicator at 48 gives 8 and is reset.
            if (scoreIndicator.RawScore - ChunksManager.instance.Score < levelUpResetRange)
            {
                Debug.Log("Too close to player spawn!:" + scoreIndicator.gameObject.name + " Score difference:" + (scoreIndicator.RawScore - ChunksManager.instance.Score));
                scoreIndicator.ForceReset();
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        // With no saved value the level stays at its initial 1.
        if(SaveManager.Exists(currentLevelSaveKey))
        {
            currentLevel = SaveManager.Load<int>(currentLevelSaveKey);
        }
        var cohort = DalmevanSauce.GetPlayerCohort();
        // The null check keeps a missing cohort from throwing and treats it as leveling off.
        if (cohort != null && cohort.Equals("LevelingProgression")) { 
            levelingActive = true;
        }
        else
        {
            DisableLeveling();
        }
    }

    private void DisableLeveling()
    {
        levelingActive = false;
        progressBarParent.SetActive(false);
    }

    public int GetAmountOfStacks()
    {
        // With the defaults 5 and 2, level 1 needs 5 stacks and level 3 needs 5 + 2 * 2 = 9.
        return stacksOnStart + (stacksPerLevel * (currentLevel -1));
    }

    private void Start()
    {
        UpdateLevelCounters();

        levelSlider.maxValue = GetAmountOfStacks();
        levelSlider.minValue = 0;
        levelSlider.value = 0;
        UpdateLevelSlider();
    }

    private void UpdateLevelCounters()
    {
        currentLevelText.text = currentLevel.ToString();
        nextLevelText.text = (currentLevel + 1).ToString();
    }

    private void UpdateLevelSlider()
    {
        if(levelSlider.value == 0)
        {
            levelSlider.fillRect.gameObject.SetActive(false);
        }
        else
        {
            levelSlider.fillRect.gameObject.SetActive(true);
        }
    }

    public void LevelProgress(int newValue)
    {
        StartCoroutine(AnimateProgress(newValue));
    }

    public void ShowPanel()
    {
        if (!levelingActive)
        {
            return;
        }
        
        progressBarParent.SetActive(true);
        panelAnimation.DORestart(false);
        MoveObjects();
    }

    public void HidePanel()
    {
        if (!levelingActive)
        {
            return;
        }
        
        panelAnimation.DOPlayBackwards();
        // Deactivation waits for the delay plus duration so the reversed animation can finish
        // before the bar disappears.
        StartCoroutine(DisableAfterTime(panelAnimation.delay + panelAnimation.duration));
        ResetObjects();
    }

    private void Update()
    {
        // Pressing L applies the panel offsets without activating the panel itself.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log("my back exit game........");
            MoveObjects();
        }
    }
    private void MoveObjects()
    {
        for(int i = 0; i < objectsToMove.Length; i ++)
        {
            objectsToMove[i].SetOffset(distanceToMove);
        }
        // The countdown offset is shared state; ResetObjects sets it back to zero.
        ReviveScreen.CountdownOffset = distanceToMove;
    }

    private void ResetObjects()
    {
        for (int i = 0; i < objectsToMove.Length; i++)
        {
            objectsToMove[i].SetOffset(0);
        }
        ReviveScreen.CountdownOffset = 0;
    }

    private System.Collections.IEnumerator DisableAfterTime(float duration)
    {
        yield return new WaitForSeconds(duration);
        progressBarParent.SetActive(false);
    }

    private System.Collections.IEnumerator AnimateProgress(int newValue)
    {
        float startValue = levelSlider.value;
        float timer = 0;

        while(timer < increaseDuration)
        {
            timer += Time.deltaTime;
            // Linear interpolation: from 2 toward 6 with duration 0.1, a timer of 0.05 gives 2 +
            // 0.5 * 4 = 4.
            levelSlider.value = startValue + (timer / increaseDuration) * (newValue - startValue);
            UpdateLevelSlider();
            yield return null;
        }
        // The last loop step can push the timer past increaseDuration, so the value is set exactly
        // to the target here.
        levelSlider.value = newValue;
        UpdateLevelSlider();
    }

    public void ResetProgressBar()
    {
        LevelProgress(0);
    }

    internal void LevelUp()
    {
        currentLevel++;
        levelupCircleAnimation.DORestart(false);
        // Saved at once so the next Awake restores the new level; the slider range only changes
        // when UpdateProgressBar runs.
        SaveManager.Save(currentLevel, currentLevelSaveKey);
    }

    public void UpdateProgressBar()
    {
        levelSlider.maxValue = GetAmountOfStacks();
        levelSlider.value = 0;
        // Rewinds the circle animation that LevelUp restarts.
        levelupCircleAnimation.DORewind();
        UpdateLevelSlider();
        UpdateLevelCounters();
    }

    public int GetPointCount() {
        if (levelingActive)
        {
            // Level 2 with 25 points per level gives 50, the same as the fixed value used without
            // leveling.
            return currentLevel * pointsPerLevel;
        }

        return 50;
    }
}
