// The start: points the game's network-time requests at the local time server stand-in, builds
// the main scene, then runs the engine stand-in's frame loop (for the given number of frames, or on).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", TimeServer.Start());
        MainScene.Build();
        Engine.Run(args.Length > 0 ? int.Parse(args[0]) : int.MaxValue);
    }
}
