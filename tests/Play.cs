using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared setup for the tests that play the game's scene (example/Scene.cs) as the start does.
static class Play
{
    public static string Data;

    // A first launch: a new data folder, the cohort given, the scene built and its front menu open.
    public static Scene Launch(string cohort = null)
    {
        Data = Path.Combine(Path.GetTempPath(), "stackjump-test-" + Guid.NewGuid());
        return Relaunch(cohort);
    }

    // The app started again on the same data.
    public static Scene Relaunch(string cohort = null)
    {
        Environment.SetEnvironmentVariable("STACKJUMP_DATA", Data);
        Environment.SetEnvironmentVariable("STACKJUMP_COHORT", cohort);
        Scene scene = Scene.Build();
        Engine.Run(1.5f);
        return scene;
    }

    public static void Click(string name)
    {
        Button button = Scene.Find<Button>(name);
        Assert.True(button != null && Engine.Click(button.gameObject), "no active button " + name);
    }

    public static void Tap()
    {
        Engine.Tap(new Vector2(540f, 960f));
        Engine.Frame();
    }
}
