// Stand-in for the audio toolkit's AudioController (global) and the speaker: every call is kept in History and printed as [Audio].
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioController
{
    public static readonly List<string> History = new List<string>();
    public static AudioController Instance { get; } = new AudioController();
    public static string LastPlayed { get; private set; }

    static AudioController()
    {
        Engine.Resetting += () =>
        {
            History.Clear();
            LastPlayed = null;
        };
    }

    static void Keep(string call)
    {
        History.Add(call);
        Console.WriteLine("[Audio] " + call);
    }

    public static void Play(string id)
    {
        LastPlayed = id;
        Keep("play " + id);
    }

    public static void Stop(string id) { Keep("stop " + id); }

    public static void ResetPitch(string id) { Keep("reset pitch " + id); }

    public void PlaySound(string id) { Play(id); }
}
