// The start: points the game's network-time requests at the local time server stand-in, builds
// the main scene, then runs the engine stand-in's frame loop. With an argument it runs that many
// frames and ends; else it reads the player's input from the console, as the screen would take it:
//   click <object>   the player clicks the named object (a button) of the scene
//   run <seconds>    the game runs on
//   screen           prints what the screen shows: the active labels' text, then the buttons
//   quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // HTTP_PROXY is set before the scene is built, so anything read or started during Build
        // already sees the proxy value.
        Environment.SetEnvironmentVariable("HTTP_PROXY", TimeServer.Start());
        MainScene.Build();
        // With an argument the console is never read; int.Parse throws if the argument is not a
        // whole number.
        if (args.Length > 0)
        {
            Engine.Run(int.Parse(args[0]));
            return;
        }
        // One second runs before the first prompt and after every click, so "screen" shows what
        // the click caused.
        Engine.RunSeconds(1f);
        string line;
        // Input ends at end of stream or at "quit", with surrounding spaces ignored.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // The split gives at most two parts, so an object name may hold spaces: "click Start
            // Button" finds "Start Button".
            string[] cmd = line.Trim().Split(new[] { ' ' }, 2);
            if (cmd[0] == "click" && cmd.Length > 1)
            {
                GameObject button = GameObject.Find(cmd[1]);
                // GameObject.Find gives null when no active object has that name.
                // DontRequireReceiver keeps a button without OnClick from raising an error.
                if (button == null) Console.WriteLine("no object " + cmd[1]);
                else button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                Engine.RunSeconds(1f);
            }
            else if (cmd[0] == "run" && cmd.Length > 1 && float.TryParse(cmd[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                Engine.RunSeconds(seconds);
            }
            else if (cmd[0] == "screen")
            {
                // Labels with empty text are left out, and FindObjectsOfType lists only active
                // objects.
                foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.text.Length > 0))
                {
                    Console.WriteLine(Path(label.transform) + ": " + label.text);
                }
                // Any object with a UIEventListener is listed as a button.
                Console.WriteLine("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<UIEventListener>().Select(b => b.name)));
            }
            else
            {
                // Reached by an unknown command, a click or run without argument, or a run value
                // that is not an invariant-culture float ("1.5", not "1,5").
                Console.WriteLine("click <object> | run <seconds> | screen | quit");
            }
        }
    }

    /// <summary>
    /// Gives the hierarchy path, e.g. "UI Root/Panel/Label".
    /// </summary>
    private static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
