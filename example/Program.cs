// The start: builds the game's scene and drives the engine stand-in with typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using System.IO;
using Alrenix.Module.Character;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Main builds a fresh scene and then drives it with lines from the console. Build must run
    /// first, because Run and its commands look objects up in whatever the engine holds.
    /// </summary>
    public static void Main()
    {
        Scene.Build();
        Run(Console.In, Console.Out);
    }

    // Drives the scene built last.
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        // The loop ends when ReadLine returns null at the end of input; the "quit" command leaves
        // earlier through its return.
        while ((line = input.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops runs of spaces, so "  click   Play" gives ["click",
            // "Play"], and a blank line gives no tokens and is skipped.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                continue;
            }
            // A command with a missing argument, such as "click" alone, throws
            // IndexOutOfRangeException on a[1]; the catch below reports it as a bad command and
            // the loop goes on.
            try
            {
                switch (a[0])
                {
                    case "tap":
                        // A tap always lands on the same fixed screen point, and one frame is then
                        // run so the tap is handled.
                        Engine.Tap(new Vector2(540f, 960f));
                        Engine.Frame();
                        break;
                    case "click":
                        Button button = Scene.Find<Button>(a[1]);
                        // The same message covers two cases: no active object of that name holds a
                        // Button, or Engine.Click returns false.
                        if (button == null || !Engine.Click(button.gameObject))
                        {
                            output.WriteLine("no button " + a[1]);
                        }
                        break;
                    case "toggle":
                        Toggle toggle = Scene.Find<Toggle>(a[1]);
                        if (toggle == null)
                        {
                            output.WriteLine("no toggle " + a[1]);
                        }
                        else if (toggle.isOn != (a[2] == "on"))
                        {
                            Engine.Click(toggle.gameObject);
                        }
                        break;
                    case "drag":
                        // A null name matches any object, so this takes the first active object
                        // that holds the scroll.
                        CharacterSelectScroll scroll = Scene.Find<CharacterSelectScroll>(null);
                        if (scroll == null)
                        {
                            output.WriteLine("no scroll");
                        }
                        else
                        {
                            // The invariant culture makes "1.5" parse the same way on every
                            // machine. Text that is not a number throws FormatException and is
                            // reported as a bad command.
                            Engine.Drag(scroll.gameObject, float.Parse(a[1], CultureInfo.InvariantCulture));
                        }
                        break;
                    case "key":
                        // Key names are matched without regard to case, so "key escape" gives
                        // KeyCode.Escape. An unknown name throws ArgumentException, which is
                        // caught below.
                        Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                        Engine.Frame();
                        break;
                    case "pause":
                        // Unlike tap and key, pause and resume do not run a frame.
                        Engine.ApplicationPause(true);
                        break;
                    case "resume":
                        Engine.ApplicationPause(false);
                        break;
                    case "wait":
                        Engine.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                        break;
                    case "screen":
                        PrintScreen(output);
                        break;
                    case "quit":
                        return;
                    default:
                        output.WriteLine("unknown command " + a[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                output.WriteLine("bad command: " + line);
            }
        }
    }

    // The renderer's stand-in: every active Text and TextMesh with its object's name.
    static void PrintScreen(TextWriter output)
    {
        output.WriteLine("[screen]");
        // Distances are measured from the main camera's position at the moment the screen is
        // printed.
        Vector3 eye = Camera.main.transform.position;
        foreach (GameObject go in Engine.AllGameObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            TextMesh mesh = go.GetComponent<TextMesh>();
            // World texts far off (the effects' pools park theirs at 99999) are not in view.
            bool inView = (go.transform.position - eye).magnitude < 1000f;
            // An enabled Text is shown wherever it is. If the Text is missing or disabled, a
            // TextMesh is shown only when it is in view. For example, a TextMesh parked at y =
            // 99999 is about 99999 away from a camera near the origin, so it is skipped.
            string shown = text != null && text.enabled ? text.text : mesh != null && inView ? mesh.text : null;
            // Empty texts are left out, so labels still at their default "" do not appear.
            if (!string.IsNullOrEmpty(shown))
            {
                output.WriteLine("  " + go.name + ": " + shown);
            }
        }
    }
}
