/*
 * Drives the program's text command loop with a script of waits, clicks, taps and screen dumps. It
 * then checks what each dump shows: the front menu, the revive offer, the high score, and the menu
 * again with the run's score and the best.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SampleInputPlaysARunFromTheFrontMenuAndBack()
    {
        Environment.SetEnvironmentVariable("STACKJUMP_DATA", Path.Combine(Path.GetTempPath(), "stackjump-start-" + Guid.NewGuid()));
        Environment.SetEnvironmentVariable("STACKJUMP_COHORT", null);
        StringWriter output = new StringWriter();
        // Play.Build turns fireballs off so the script's taps land on platforms.
        Play.Build();
        Program.Run(new StringReader("wait 1.5\nscreen\nclick Play\nwait 0.2\ntap\nwait 0.85\ntap\nwait 0.85\ntap\nwait 3\nscreen\n"
            + "click NoThanks\nwait 3\nscreen\nclick Continue\nwait 1\nscreen\nquit\n"), output);
        // Four screen commands make five pieces, the first holding what was printed before the
        // first dump.
        string[] screens = output.ToString().Split("[screen]");
        Assert.Equal(5, screens.Length);
        Assert.Contains("  Play: Play", screens[1]);
        Assert.Contains("  Best: 0", screens[1]);
        Assert.Contains("  Status: Revive", screens[2]);
        Assert.Contains("  NoThanks: No thanks", screens[2]);
        Assert.Contains("  HighScoreValue: 3", screens[3]);
        Assert.Contains("  Score: 3", screens[4]);
        Assert.Contains("  Best: 3", screens[4]);
        Assert.Contains("  Play: Play", screens[4]);
        Assert.Empty(Engine.Exceptions);
    }
}
