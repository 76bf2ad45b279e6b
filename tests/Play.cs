using System;
using System.IO;
using Alrenix.StackJump.Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared setup for the tests that play the game's scene (example/Scene.cs) as the start does.
static class Play
{
    public static string Data;

    // A first launch: a new data folder, the cohort given, the scene built and its front menu open; what ran before is not checked.
    public static Scene Launch(string cohort = null)
    {
        Data = Path.Combine(Path.GetTempPath(), "stackjump-test-" + Guid.NewGuid());
        Engine.Exceptions.Clear();
        return Relaunch(cohort);
    }

    // The app started again on the same data. The start clears Engine.Exceptions: the session before it must have thrown nothing.
    public static Scene Relaunch(string cohort = null)
    {
        Assert.Empty(Engine.Exceptions);
        Environment.SetEnvironmentVariable("STACKJUMP_DATA", Data);
        Environment.SetEnvironmentVariable("STACKJUMP_COHORT", cohort);
        Scene scene = Build();
        Engine.Run(1.5f);
        return scene;
    }

    // The scene with no fireballs: the tests' taps are timed for platforms. A test that wants one sets a chance.
    public static Scene Build()
    {
        Scene scene = Scene.Build();
        ChunksManager.instance.values.fireballChance = 0;
        scene.Levels.categories.ForEach(c => c.levels.ForEach(l => l.fireballChance = 0));
        return scene;
    }

    public static void Click(string name)
    {
        Button button = Scene.Find<Button>(name);
        Assert.True(button != null && Engine.Click(button.gameObject), "no active button " + name);
    }

    public static string Shown(string name) { return Scene.Find<Text>(name).text; }

    // What the engine and the stand-ins printed while the action ran.
    public static string Printed(Action action)
    {
        TextWriter stdout = Console.Out;
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        action();
        Console.SetOut(stdout);
        return console.ToString();
    }

    public static void Tap()
    {
        Engine.Tap(new Vector2(540f, 960f));
        Engine.Frame();
    }
}
