/*
 * Drives the game through meta progression, achievements, Twitch chat and polls, analytics, the
 * experimental log, Corsair lighting and the dev console. Twitch tests start a local
 * `TwitchServer` on ports taken from the OS and point the game's Twitch config at it. They sign
 * the streamer in and wait for the chat to connect, then use `TwitchViewer` clients to speak in
 * chat. `Await` and `TestGame.WaitFor` block until asynchronous work is done, so the asserts run
 * after it. Static state changed by a test (log handlers, debug flags) is undone in `finally`
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Corsair.GameSDK;
using Cysharp.Threading.Tasks;
using QFSW.QC;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Services.Analytics;
using Rendania.Services.Twitch;
using Rendania.Tools.Runtime;
using TwitchMock;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    /// Meta progression, Steam, Twitch, analytics, logs, Corsair and the dev console, through the program
    /// as the player starts it.
    public class MetaJobsTests
    {
        /// <summary>
        /// Returns a game that is not yet disposed; each caller owns it and disposes it with
        /// `using`.
        /// </summary>
        static TestGame InTheMenuWithTheTutorialSkipped()
        {
            var game = new TestGame();
            MB.TutorialService.SkipTutorial();
            return game;
        }

        static void Await(UniTask task)
        {
            // Polls the awaiter through `WaitFor` until the task completes; `GetResult()` then
            // rethrows any exception the task ended with, so a failed task fails the test.
            var awaiter = task.GetAwaiter();
            TestGame.WaitFor(() => awaiter.IsCompleted);
            awaiter.GetResult();
        }

        static int FreePort()
        {
            // Binding to port 0 makes the OS assign a free port, which is read back and released
            // so the Twitch server or chat can bind it next.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// Twitch's stand-in on free ports, the config pointed at it, in a debug build (whose Twitch is the local server),
        /// its polls on the game's clock; the streamer signed in and the chat connected.
        static TwitchServer SignedInToTwitch()
        {
            var config = MB.Settings.twitchConfig;
            // Each URL hangs off the same localhost server address, and the chat gets a second
            // free port.
            config.localServerUrl = $"http://localhost:{FreePort()}/";
            config.localAPIUrl = config.localServerUrl + "mock/";
            config.localAuthUrl = config.localServerUrl + "auth/authorize";
            config.chatPort = FreePort();
            MB.Build.type = BuildType.LocalDebug;
            var start = DateTime.UtcNow;
            // The server's clock is the start time plus Unity's unscaled time, so "wait" steps in
            // a test move poll deadlines forward with the game's frames and not with wall time.
            var server = new TwitchServer(config.localServerUrl, config.chatPort, () => start.AddSeconds(Time.unscaledTime));
            // Login is awaited in full before waiting for the chat to report Connected.
            Await(MB.TwitchService.LogIn());
            TestGame.WaitFor(() => MB.TwitchService.GetChatStatus() == ChatConnectionStatus.Connected);
            return server;
        }

        static TwitchViewer Viewer(string login)
        {
            var config = MB.Settings.twitchConfig;
            // The viewer signs in through the same local server and joins the chat of the channel
            // whose login the service holds as the broadcaster's.
            return new TwitchViewer(config.localServerUrl, config.localAuthUrl, "localhost", config.chatPort, login, MB.TwitchService.Broadcaster.login);
        }

        // a level reached by its experience grants its rewards once
        [Fact]
        public void TheWorldMapGrantsTheWaitingRewardsAndTheLevelsTheirExperienceReachesOnceWithTheirPopups()
        {
            using var game = InTheMenuWithTheTutorialSkipped();
            // Marks the EventExp reward as waiting, so the world map grants it when it opens, and
            // also queues 100 experience.
            MB.Settings.GetMetaReward("EventExp").MarkForConsumption();
            MB.MetaStateService.Rewards.expToGrant = 100;

            game.Play("click Continue/button");
            var screen = game.Screen();
            Assert.Contains("Popups/MetaRewards/content/rewardsSlots/nameText: 25 experience", screen);
            Assert.Contains("Popups/LevelUp/content/headerText: Level 2 reached!", screen);
            Assert.Contains("Popups/LevelUp/content/rewardsSlots/nameText: Kiln", screen);
            // The asserted state after the grant is level 2 with 25 experience toward a target of
            // 250.
            Assert.Equal((2, 25, 250), (MB.MetaStateService.Level.level, MB.MetaStateService.Level.exp, MB.MetaStateService.Level.targetExp));
            Assert.True(MB.MetaConditionsService.IsUnlocked(MB.Settings.GetBuilding("Kiln")));

            // Quitting to the menu and continuing reopens the world map, so the rewards would be
            // granted again if they were still waiting.
            game.Play("click LevelUp/content/confirmButton", "click MetaRewards/content/confirmButton", "click HUD/Menu/button", "click Quit/button", "click Continue/button");

            Assert.DoesNotContain("Popups/LevelUp", game.Screen());
            Assert.Equal((2, 25), (MB.MetaStateService.Level.level, MB.MetaStateService.Level.exp));
            // `Assert.Single` with a value requires exactly one "UnlockKiln" entry, so the level's
            // reward was not added twice.
            Assert.Single(MB.MetaStateService.Rewards.activeRewards, "UnlockKiln");
        }

        [Fact]
        public void ABuildingOfALevelStaysLockedUntilTheLevelIsReached()
        {
            using var game = new TestGame();
            var kiln = MB.Settings.GetBuilding("Kiln");

            // The asserted unlock level of the kiln is 1, yet at the start it is locked;
            // `SetLevel(2)` below unlocks it.
            Assert.Equal(1, MB.MetaConditionsService.GetUnlockLevel(kiln));
            Assert.False(MetaRuntimeTools.IsBuildingUnlocked("Kiln"));
            Assert.True(MB.MetaConditionsService.IsUnlocked(MB.Settings.GetBuilding("Hearth")));

            MetaRuntimeTools.SetLevel(2);

            Assert.True(MetaRuntimeTools.IsBuildingUnlocked("Kiln"));
            // Setting the level also sets the experience target to 250.
            Assert.Equal(250, MB.MetaStateService.Level.targetExp);
        }

        [Fact]
        public void MetaCurrenciesAreAddedAndPaidAndShownOnTheWorldMap()
        {
            using var game = InTheMenuWithTheTutorialSkipped();
            // Adds 30 Stormglass; after 12 are paid, 18 remain, so `Have` of 30 is false and the
            // world map's counter shows 18.
            var stormglass = new MetaCurrency("Stormglass", 30);

            MB.MetaEconomyService.Add(stormglass);
            Assert.True(MB.MetaEconomyService.Have(stormglass));
            MB.MetaEconomyService.Remove(new MetaCurrency("Stormglass", 12));
            Assert.False(MB.MetaEconomyService.Have(stormglass));

            game.Play("click Continue/button");
            Assert.Contains("Transition/worldParent/HUD/Currencies/slots/counter/text: 18", game.Screen());
        }

        // an achievement granted once from its goal
        [Fact]
        public void AGoalThatIsAnAchievementUnlocksItOnceOnThePlatform()
        {
            using var game = new TestGame();
            var unlocks = new List<string>();
            // Only log lines starting with "[ACH]" are kept, which is how the dummy platform
            // service reports unlocks.
            Application.LogCallback log = (text, _, _) => { if (text.StartsWith("[ACH]")) unlocks.Add(text); };
            // The handler is removed in `finally`, so later tests do not feed this list.
            Application.logMessageReceived += log;
            try
            {
                var goal = MB.MetaStateService.Goals.goals.Single(g => g.model == "ResolvedVictory");
                Assert.IsType<DummyPlatformService>(MB.PlatformService);

                // The goal is completed twice on purpose; after the wait, exactly one unlock line
                // may be logged.
                MB.GoalsService.MarkAsCompleted(goal);
                MB.GoalsService.MarkAsCompleted(goal);
                game.Play("wait 3");

                Assert.Equal(new[] { "[ACH] Would unlock 1 achievments" }, unlocks);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }

        // signing in, the chat's commands, a poll made from the console
        [Fact]
        public void TheStreamerSignsInToTwitchAndTheChatsHelpIsAnswered()
        {
            using var game = new TestGame();
            using var twitch = SignedInToTwitch();
            MB.TwitchPrefsService.ChatGameEnabled.Value = true;
            using var viewer = Viewer("ashen_fox");

            viewer.Say("!help");
            var heard = new List<string>();
            // Messages are gathered over repeated polls until at least one has arrived; `Single()`
            // then requires that only one answer came back.
            TestGame.WaitFor(() => { heard.AddRange(viewer.Heard()); return heard.Count > 0; });

            Assert.StartsWith("rendania_live: Join the town with !town", heard.Single());
            game.Play("click Options/button");
            // The options screen shows the signed-in account and the chat status from the local
            // server.
            Assert.Contains("Twitch/accountText: Signed in to Twitch as Rendania_Live", game.Screen());
            Assert.Contains("Twitch/chatStatusText: Chat: connected", game.Screen());

            // a console command's task is awaited and its result printed
            Assert.Contains("\"title\":\"Supper\",\"choices\":[{", QuantumConsoleProcessor.InvokeCommand("twitch.create-poll Supper Bread Berries Fish 30"));
        }

        // a chat vote counted once per viewer
        [Fact]
        public void TheCaravanPollCountsEachViewersVoteOnce()
        {
            using var game = InTheMenuWithTheTutorialSkipped();
            game.Play("click Continue/button");
            using var twitch = SignedInToTwitch();
            var polls = MB.WorldServices.WorldPollsService;
            // The poll options "1" and "2" stand for the first and second caravans.
            var poll = MB.TwitchPollService.StartPoolFor(polls.GetCaravanPickState(), new[] { "1", "2" });
            TestGame.WaitFor(() => MB.TwitchPollService.GetPhaseFor(polls.GetCaravanPickState()) == TwitchPollPhase.InProgress);
            using var ashen = Viewer("ashen_fox");
            using var mossy = Viewer("mossy_owl");
            using var fan = Viewer("brightwater_fan");

            // The first viewer's repeated vote must count once: the tally is then 1 for "1" and 2
            // for "2", so the second caravan wins; counting it twice would tie 2 to 2.
            ashen.Say("1");
            ashen.Say("1");
            mossy.Say("2");
            fan.Say("2");
            // While the poll runs, the first caravan cannot be picked by hand.
            Assert.False(polls.CanPickCaravan(0));
            // Sixteen seconds takes the server clock past the poll's end, and then the poll task
            // is awaited to its result.
            game.Play("wait 16");
            Await(poll);

            Assert.True(polls.HavePollForCaravan());
            Assert.False(polls.CanPickCaravan(0));
            // Only the winning caravan, at index 1, stays pickable.
            Assert.True(polls.CanPickCaravan(1));
        }

        // the chat votes on an order's picks in its pick popup
        [Fact]
        public void TheChatsPollOnAnOrdersPicksLeavesOnlyTheWinnerToPick()
        {
            using var game = TestGame.InANewSettlement();
            using var twitch = SignedInToTwitch();
            // Opening an order's pick popup starts a chat poll on its picks on its own, which the
            // test waits for.
            game.Play("click OrdersButton/button", "click Orders/content/slots/toPick/button");
            var order = MB.OrdersService.GetCurrentlyPickedOrder();
            TestGame.WaitFor(() => MB.TwitchPollService.GetPhaseFor(order) == TwitchPollPhase.InProgress);
            Assert.Contains("Popups/OrderPick/content/slots/pickButton, Popups/OrderPick/content/slots(Clone)/pickButton", game.Screen());
            using var ashen = Viewer("ashen_fox");
            using var mossy = Viewer("mossy_owl");

            // Both viewers vote for the second pick, so it wins and the first pick button no
            // longer takes effect.
            ashen.Say("2");
            mossy.Say("2");
            game.Play("wait 16");
            TestGame.WaitFor(() => MB.TwitchPollService.GetPhaseFor(order) == TwitchPollPhase.Done);
            game.Play("click OrderPick/content/slots/pickButton");
            Assert.False(order.picked);
            game.Play("click OrderPick/content/slots(Clone)/pickButton");

            // Picking the winner sets the order's model to that of the second pick.
            Assert.Equal(order.picks[1].model, order.model);
        }

        /// <summary>
        /// Replaces the analytics sender by keeping each event's name and parameters; every
        /// overload builds a dictionary and ends in the dictionary overload, and flushing and
        /// disposing do nothing.
        /// </summary>
        sealed class RecordingSender : IAnalyticsSender
        {
            public readonly List<(string name, Dictionary<string, object> parameters)> events = new List<(string, Dictionary<string, object>)>();

            public void SendEvent(string eventName) => SendEvent(eventName, new Dictionary<string, object>());
            public void SendEvent(string eventName, string paramName, object paramValue)
                => SendEvent(eventName, new Dictionary<string, object> { { paramName, paramValue } });
            public void SendEvent(string eventName, string paramName1, object paramValue1, string paramName2, object paramValue2)
                => SendEvent(eventName, new Dictionary<string, object> { { paramName1, paramValue1 }, { paramName2, paramValue2 } });
            public void SendEvent(string eventName, Dictionary<string, object> parameters) => events.Add((eventName, parameters));
            public void ForceFlush() { }
            public void Dispose() { }
        }

        // the game's events go to the meta layer's sender (here one that records them instead of Kinesis)
        [Fact]
        public void ANewSettlementsStartIsHandedToTheAnalyticsSender()
        {
            using var game = InTheMenuWithTheTutorialSkipped();
            // Before the swap the service holds a Kinesis sender and the identity is not ready.
            Assert.IsType<KinesisSender>(MB.AnalyticsService.Sender);
            Assert.False(MB.IdentityService.IsReady.Value);
            var sender = new RecordingSender();
            // The sender is set through reflection on the service's `Sender` property, so every
            // event from Continue on is recorded.
            typeof(AnalyticsService).GetProperty(nameof(AnalyticsService.Sender)).SetValue(MB.AnalyticsService, sender);

            // Founds a settlement named Brightwater on the field at 2,-1,-1 with the first
            // caravan, then waits three seconds for the start to be reported.
            game.Play("click Continue/button", "click Field 2,-1,-1", "click caravans/slots/button", "type cityNameInput Brightwater",
                "click pickScreen/confirmButton", "click DecisionPopup/content/confirmButton", "wait 3");

            // Exactly one GameStarted event must be sent, and its biome parameter must equal the
            // biome saved in the game's conditions.
            var started = sender.events.Single(e => e.name == GameStartAnalytics.GameStarted);
            Assert.Equal(MB.MetaStateService.GameConditions.biome, started.parameters[GameStartAnalytics.BiomeParam]);
        }

        [Fact]
        public void TheExperimentalBuildWritesItsLogToTheProfileFolderKeepingThePreviousOne()
        {
            using var game = new TestGame();
            var log = Path.Combine(game.DataFolder, "Player.log");
            // A log from a previous run is written first, so loading the logs service has one to
            // keep as Player-prev.log.
            File.WriteAllText(log, "the last run\n");
            MB.Build.isExperimental = true;
            var logs = new ExperimentalLogsService();
            // Loading in an experimental build moves the old log aside and subscribes `logs.Log`
            // to Unity's log messages.
            TestGame.Run(logs.Load());
            try
            {
                Debug.Log("Brightwater founded");

                // The message is appended to Player.log as its own line, with
                // `Environment.NewLine` before and after it.
                Assert.EndsWith(Environment.NewLine + "Brightwater founded" + Environment.NewLine, File.ReadAllText(log));
                Assert.Equal("the last run\n", File.ReadAllText(Path.Combine(game.DataFolder, "Player-prev.log")));
            }
            finally
            {
                // Removes the log handler, so later tests do not write to this game's folder.
                Application.logMessageReceived -= logs.Log;
            }
        }

        [Fact]
        public void WithNoCorsairDeviceTheLightingCallsRunAndSendNothing()
        {
            using var game = new TestGame();
            // With no Corsair server running, the SDK's last error is ServerNotFound before the
            // calls and must stay the same after them.
            Assert.Equal(CgSdkError.CG_ServerNotFound, CgSdkClient.GetInstance().LastError);

            MB.CorsairService.SetState(new[] { "Storm", "Relic" });
            MB.CorsairService.SetEvent("RelicCleared");
            MB.CorsairService.ClearState("Storm");

            Assert.Equal(CgSdkError.CG_ServerNotFound, CgSdkClient.GetInstance().LastError);
        }

        [Fact]
        public void TheConsoleListsEveryCommandAndTheMetaOnesRunOnTheirServices()
        {
            using var game = new TestGame();
            // Gathers the alias of every `CommandAttribute` on any static member, public or not,
            // of every type in the tools' assembly.
            var declared = typeof(MetaRuntimeTools).Assembly.GetTypes()
                .SelectMany(t => t.GetMembers(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                .SelectMany(m => m.GetCustomAttributes(typeof(CommandAttribute), false).Cast<CommandAttribute>())
                .Select(c => c.Alias);
            var listed = QuantumConsoleProcessor.GetAllCommands().Select(c => c.alias).ToList();
            // `Except` leaves the aliases the console does not list; it must leave none, so every
            // declared command is registered.
            Assert.Empty(declared.Except(listed));

            // Commands that return nothing print an empty string, and the getter prints its value
            // as text.
            Assert.Equal("", QuantumConsoleProcessor.InvokeCommand("world.add-resources Stormglass 7"));
            Assert.Equal("", QuantumConsoleProcessor.InvokeCommand("meta.set-level 3"));
            Assert.Equal("3", QuantumConsoleProcessor.InvokeCommand("meta.get-level"));
            Assert.Equal("True", QuantumConsoleProcessor.InvokeCommand("meta.is-building-unlocked Kiln"));
            Assert.Equal(7, MB.MetaEconomyService.GetAmount("Stormglass"));
            // Setting the level to 3 adds that level's reward, UnlockSaltmonger, to the active
            // rewards.
            Assert.Contains("UnlockSaltmonger", MB.MetaStateService.Rewards.activeRewards);
        }

        // the debug modes read where they decide: a building without goods or time, a tree cut at once, one-second
        // seasons, every cornerstone offered, a goal completed at the game's end, the chat's connection broken
        [Fact]
        public void TheDebugModesSkipTheirPartsWorkAndBreakTheChat()
        {
            using var game = TestGame.InANewSettlement();
            using var twitch = SignedInToTwitch();
            // The tree count and the wood in storage are read first, so the building's and the
            // cutting's effects are measured against them.
            var trees = MB.ResourcesService.NaturalResources.Count;
            var wood = MB.StorageService.Main.GetAmount("Wood");
            try
            {
                DebugModesRuntimeTools.DebugeMode();
                // The `finally` block clears these flags, together with NaturalResources and
                // Construction, because debug flags outlive the game.
                DebugModesRuntimeTools.Seasons = DebugModesRuntimeTools.Cornerstones = DebugModesRuntimeTools.Goals = DebugModesRuntimeTools.TwitchChatProblems = true;
                // The first building of the first category is placed at 31,25; the asserts then
                // expect a single camp and no wood spent.
                game.Play("click Construction/categoriesSlots(Clone)/button", "click Construction/buildingsSlots/button", "hover 31,25", "click 31,25");
                Assert.Single(MB.BuildingsService.Camps);
                Assert.Equal(wood, MB.StorageService.Main.GetAmount("Wood"));

                // the woodcutter's first tree is cut as he reaches it (its 10 s of cutting would end after this wait)
                game.Play("click 31,25", "click Panels/Camp/content/workersPanel/slots/button", "click workersPanel/menu/slots/button", "wait 15");
                // Exactly one tree is gone after the worker's first cut, and with one-second
                // seasons the calendar is past its first year.
                Assert.Equal(trees - 1, MB.ResourcesService.NaturalResources.Count);
                Assert.True(MB.CalendarService.Year > 1);
                game.Play("click hud/SeasonRewards/button", "click SeasonRewards/content/slots/button");
                // Counts the lines of the dump that are name texts of season reward slots: nine
                // cornerstones must be offered.
                Assert.Equal(9, game.Screen().Split('\n').Count(l => l.StartsWith("Popups/SeasonRewards/content/slots") && l.Contains("/nameText: ")));

                // With the Goals mode on, losing the game still completes the ResolvedVictory
                // goal.
                GameplayRuntimeTools.LooseGame();
                Assert.True(MB.MetaStateService.Goals.goals.Single(g => g.model == "ResolvedVictory").completed);

                using var viewer = Viewer("ashen_fox");
                viewer.Say("!help");
                // With chat problems on, a viewer's message leads the chat to report Disconnected.
                TestGame.WaitFor(() => MB.TwitchService.GetChatStatus() == ChatConnectionStatus.Disconnected);
            }
            finally
            {
                DebugModesRuntimeTools.NaturalResources = DebugModesRuntimeTools.Construction = DebugModesRuntimeTools.Seasons = DebugModesRuntimeTools.Cornerstones
                    = DebugModesRuntimeTools.Goals = DebugModesRuntimeTools.TwitchChatProblems = false;
            }
        }
    }
}
