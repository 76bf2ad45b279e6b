// Stand-in for the audio toolkit's AudioController (global) and the speaker: every call is printed as [Audio].
using System;

public class AudioController
{
    public static AudioController Instance { get; } = new AudioController();

    public static void Play(string id) { Console.WriteLine("[Audio] play " + id); }

    public static void Stop(string id) { Console.WriteLine("[Audio] stop " + id); }

    public static void ResetPitch(string id) { Console.WriteLine("[Audio] reset pitch " + id); }

    public void PlaySound(string id) { Play(id); }
}
