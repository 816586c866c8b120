using System;
using System.IO;
using Rendania.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rendania.Tests
{
    /// The program as the player starts it (host/), on its shipped data, with its saves in a fresh folder.
    public sealed class TestGame : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "rendania-tests", Guid.NewGuid().ToString("N"));
        public readonly StringWriter Output = new StringWriter();
        public readonly GameHost Host;

        public TestGame(bool boot = true)
        {
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable(Application.DataSetting, DataFolder);
            Host = new GameHost(Output);
            if (boot)
                Host.Boot();
        }

        /// A restart of the program on the same saves.
        public void Restart() => Host.Boot();

        public string Screen()
        {
            var start = Output.GetStringBuilder().Length;
            Host.Execute("screen");
            return Output.ToString().Substring(start);
        }

        /// Runs the frame loop until the game's task ends.
        public static T Run<T>(Cysharp.Threading.Tasks.UniTask<T> task)
        {
            var awaiter = task.GetAwaiter();
            FrameLoop.RunUntil(() => awaiter.IsCompleted);
            return awaiter.GetResult();
        }

        public static void Run(Cysharp.Threading.Tasks.UniTask task)
        {
            var awaiter = task.GetAwaiter();
            FrameLoop.RunUntil(() => awaiter.IsCompleted);
            awaiter.GetResult();
        }

        public void Dispose()
        {
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable(Application.DataSetting, null);
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
