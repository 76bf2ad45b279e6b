/*
 * Checks that clicking a button turns its CanvasGroup off for a short ignore time and back on by
 * itself, and that hiding the button drops the pending switch-back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The click-spam guard, through the scene's Buy and FollowUs buttons.
public class ButtonClickSpamPreventionTests
{
    [Fact]
    public void ClickBlocksTheButtonForItsIgnoreDuration()
    {
        Play.Launch("Currency");
        Rig.Notify("UpdateCurrency", 400, 492876847);
        Play.Click("Characters");
        Engine.Run(1f);
        Button buy = Scene.Find<Button>("Buy");
        CanvasGroup group = buy.GetComponent<CanvasGroup>();
        Play.Click("Buy");
        // Right after the click, both the group and the button refuse input.
        Assert.False(group.interactable || buy.IsInteractable());
        Engine.Run(0.25f);
        Assert.False(group.interactable);
        // Blocked at 0.25 s and free at 0.35 s, so the ignore time lies between the two.
        Engine.Run(0.1f);
        Assert.True(group.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DisablingCancelsThePendingReenable()
    {
        Play.Launch();
        Play.Click("Settings");
        Engine.Run(1f);
        CanvasGroup group = Scene.Find<Button>("FollowUs").GetComponent<CanvasGroup>();
        Play.Click("FollowUs");
        // Back hides the settings screen while the re-enable is pending, and once the screen is
        // reopened the group takes input again.
        Play.Click("Back");
        Engine.Run(0.5f);
        Assert.False(group.gameObject.activeInHierarchy || group.interactable);
        Play.Click("Settings");
        Engine.Run(1f);
        Assert.True(group.interactable);
        Assert.Empty(Engine.Exceptions);
    }
}
