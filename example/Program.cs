// The start: builds the main scene, then runs the engine stand-in's frame loop.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        MainScene.Build();
        Engine.Run(args.Length > 0 ? int.Parse(args[0]) : int.MaxValue);
    }
}
