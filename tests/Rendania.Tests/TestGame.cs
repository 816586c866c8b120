using System;
using System.IO;
using System.Linq;
using System.Threading;
using Rendania.WorldMap;
using Rendania.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rendania.Tests
{
    /// The program as the player starts it (host/), on its shipped data, with its saves in a fresh folder.
    public sealed class TestGame : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder, named by a GUID of 32 hex digits. The program's state
        /// is static and the data folder is set through the process environment, so the assembly
        /// runs tests one at a time.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "rendania-tests", Guid.NewGuid().ToString("N"));
        public readonly StringWriter Output = new StringWriter();
        public readonly GameHost Host;

        /// The engine's random numbers start from the same seed in every test, and again as a settlement is embarked (the
        /// frames before it depend on the web stand-ins' answers), so a test plays the same game each run.
        public const int Seed = 20261210;

        public TestGame(bool boot = true)
        {
            Directory.CreateDirectory(DataFolder);
            // The program finds its data folder through this environment variable; Dispose clears
            // it again.
            Environment.SetEnvironmentVariable(Application.DataSetting, DataFolder);
            UnityEngine.Random.InitState(Seed);
            Host = new GameHost(Output);
            // With boot false, the host is made but not started.
            if (boot)
                Host.Boot();
        }

        /// Frames run, in real time, until the condition holds (e.g. a web or chat answer has come).
        public static void WaitFor(Func<bool> condition)
        {
            // Ten seconds at most; the assert after the loop fails the test if the condition still
            // does not hold.
            var timeout = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < timeout)
            {
                FrameLoop.RunFrames(1);
                // The sleep gives web and chat answers real time to come in between frames.
                Thread.Sleep(5);
            }
            Assert.True(condition());
        }

        /// The program started on a profile whose tutorial games are over, in a new settlement embarked on the world
        /// map's nearest field that can be picked, with the first caravan.
        public static TestGame InANewSettlement()
        {
            var game = new TestGame();
            MB.TutorialService.SkipTutorial();
            game.Play("click Continue/button");
            // The picked field is the one nearest the world map's centre that CanBePicked allows.
            var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));
            game.Play($"click Field {field.x},{field.y},{field.z}", "click caravans/slots/button");
            // Reseeded just before the confirm, so the settlement does not depend on how many
            // random numbers the menu frames used.
            UnityEngine.Random.InitState(Seed);
            game.Play("click pickScreen/confirmButton", "click DecisionPopup/content/confirmButton");
            game.Host.Settle();
            return game;
        }

        /// The player's lines, one after the other.
        public void Play(params string[] lines)
        {
            foreach (var line in lines)
                Host.Execute(line);
        }

        /// A restart of the program on the same saves.
        public void Restart() => Host.Boot();

        public string Screen()
        {
            // Only what the "screen" command writes is returned, starting from the output's length
            // before it.
            var start = Output.GetStringBuilder().Length;
            Host.Execute("screen");
            return Output.ToString().Substring(start);
        }

        /// Runs the frame loop until the game's task ends.
        public static T Run<T>(Cysharp.Threading.Tasks.UniTask<T> task)
        {
            var awaiter = task.GetAwaiter();
            // The frame loop is driven until the task is done; GetResult then returns its value or
            // rethrows its exception.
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
            // The frame loop is reset before the environment and folder are cleared. A folder
            // still in use is left in the temp path rather than failing the test.
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable(Application.DataSetting, null);
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
