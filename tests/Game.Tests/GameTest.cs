using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on an empty scene with a fresh save folder and a fixed random seed.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", saveDir);
            Engine.Reset();
            UnityEngine.Random.InitState(7);
            Debug.quiet = true;
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
        }
    }
}
