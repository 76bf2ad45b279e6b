using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonClickSpamPreventionTests
{
    static (GameObject, CanvasGroup, ButtonClickSpamPrevention) Build()
    {
        Engine.Reset();
        var root = new GameObject("Play");
        var group = root.AddComponent<CanvasGroup>();
        var button = new GameObject("Button");
        button.transform.SetParent(root.transform);
        button.AddComponent<Button>();
        var spam = root.AddComponent<ButtonClickSpamPrevention>();
        Engine.Frame();
        return (button, group, spam);
    }

    [Fact]
    public void ClickBlocksTheButtonForItsIgnoreDuration()
    {
        var (button, group, _) = Build();
        Assert.True(Engine.Click(button));
        Assert.False(group.interactable);
        Engine.Run(0.25f);
        Assert.False(group.interactable);
        Engine.Run(0.1f);
        Assert.True(group.interactable);
    }

    [Fact]
    public void DisablingCancelsThePendingReenable()
    {
        var (button, group, spam) = Build();
        Engine.Click(button);
        spam.enabled = false;
        Engine.Run(0.5f);
        Assert.False(group.interactable);
    }
}
