/*
 * Plays the main menu's jobs through TestGame: continuing or starting a game, quitting, profiles,
 * options, key bindings, language, voting, the marketing popups, and what happens at start to
 * saves of older formats or corrupted saves. StoreGameSave puts a game save in the data folder.
 * LoadedScenes records the scenes loaded after it is called. Server answers the voting panel's web
 * requests on the loopback address. Most tests change state, save it, call Restart and then read
 * the screen or the files, so each check shows what survives a new start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Rendania.Controller;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Tutorial.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    /// The main menu's jobs, played through the program as the player starts it.
    public class MenuJobsTests
    {
        /// <summary>
        /// An empty JSON object written under the game save's file name serves as the stored game.
        /// </summary>
        static void StoreGameSave(TestGame game) => File.WriteAllText(Path.Combine(game.DataFolder, GameSaveService.SaveFileName), "{}");

        /// The scenes loaded from now on, in order.
        static List<string> LoadedScenes()
        {
            var loaded = new List<string>();
            // The handler stays subscribed, so the list keeps collecting for as long as the
            // process runs; tests only read its first entry or check that it is empty.
            SceneManager.sceneLoaded += (scene, _) => loaded.Add(scene.name);
            return loaded;
        }

        static void ShowMenuAtVotingLevel(TestGame game, Server server)
        {
            // The voting data is fetched from the local server, and the meta level is set to the
            // voting minimum; the menu is reloaded so that it reads both.
            MB.Settings.votingConfig.bucketUrl = server.Url;
            MB.MetaStateService.Level.level = MB.Settings.votingConfig.minLevel;
            MainController.Instance.LoadMenu();
            game.Host.Settle();
        }

        [Fact]
        public void ContinueLoadsTheStoredGame()
        {
            using var game = new TestGame();
            StoreGameSave(game);
            // The save is requested as a new game while an active game is flagged, so the test
            // checks that Continue loads the stored game rather than a new one.
            MB.GameSaveService.RequestNewGame();
            MB.MetaStateService.Gameplay.hasActiveGame = true;
            var loaded = LoadedScenes();

            game.Play("click Continue/button");

            Assert.False(MB.GameSaveService.IsNewGame());
            // First is used because later scenes may follow the game scene.
            Assert.Equal(MainController.GameScene, loaded.First());
        }

        [Fact]
        public void ContinueWithoutAnActiveGameOpensTheWorldMap()
        {
            using var game = new TestGame();
            StoreGameSave(game);
            var loaded = LoadedScenes();

            game.Play("click Continue/button");

            Assert.Equal(MainController.WorldMapScene, loaded.First());
        }

        [Fact]
        public void NewGameAsksBeforeItOverwritesTheSaveAndOpensTheWorldMap()
        {
            using var game = new TestGame();
            StoreGameSave(game);
            var loaded = LoadedScenes();

            game.Play("click NewGame/button");
            Assert.Contains("DecisionPopup/content/titleText: Start a new game?", game.Screen());
            game.Play("click DecisionPopup/content/cancelButton");
            // Cancelling the popup loads no scene at all.
            Assert.Empty(loaded);

            game.Play("click NewGame/button", "click DecisionPopup/content/confirmButton");
            Assert.Equal(MainController.WorldMapScene, loaded.First());
        }

        [Fact]
        public void QuitSavesProfilesMetaAndWorldThenQuits()
        {
            using var game = new TestGame();
            MB.MetaStateService.Stats.gamesFinished = 3;
            // The world save is deleted first, so finding it again after Quit shows that Quit
            // wrote it.
            File.Delete(Path.Combine(game.DataFolder, WorldStateService.WorldMapSaveFileName));

            game.Play("click Quit/button");

            // The quit is recorded on FrameLoop rather than ending the test process.
            Assert.True(FrameLoop.QuitRequested);
            Assert.True(File.Exists(Path.Combine(game.DataFolder, ProfilesService.ManifestFileName)));
            Assert.True(File.Exists(Path.Combine(game.DataFolder, WorldStateService.WorldMapSaveFileName)));
            // The meta save is read back from its file, so the count of 3 shows it was written on
            // quit.
            Assert.Equal(3, JsonIO.GetFromFile<MetaState>(Path.Combine(game.DataFolder, MetaStateService.MetaSaveFileName)).stats.gamesFinished);
        }

        [Fact]
        public void ProfilesAreCreatedRenamedAndPicked()
        {
            using var game = new TestGame();

            // The new profile is named by typing into its input, then picked as the current one.
            game.Play("click Profiles/button", "click slots(Clone)/newButton", "type slots(Clone)/nameInput Anna", "click slots(Clone)/pickButton");

            Assert.Contains("Menu/Profiles/profileText: Anna", game.Screen());
            var anna = MB.ProfilesService.Current;
            Assert.Equal("Anna", anna.name);
            // A profile's files go in a folder named by its id, and the manifest in the data
            // folder root lists its name.
            Assert.True(File.Exists(Path.Combine(game.DataFolder, anna.id, MetaStateService.MetaSaveFileName)));
            Assert.Contains("\"Anna\"", File.ReadAllText(Path.Combine(game.DataFolder, ProfilesService.ManifestFileName)));
        }

        [Fact]
        public void AProfileKeepsItsSavesInItsOwnFolderUntilItIsRemoved()
        {
            using var game = new TestGame();
            game.Play("click Profiles/button", "click slots(Clone)/newButton", "click slots(Clone)/pickButton");
            var second = MB.ProfilesService.Current;
            var folder = Path.Combine(game.DataFolder, second.id);
            Assert.Equal(folder, MB.ProfilesService.GetFolderPath());
            Assert.True(File.Exists(Path.Combine(folder, WorldStateService.WorldMapSaveFileName)));

            // Removing the current profile deletes its folder and falls back to the default
            // profile, whose files live in the data folder root.
            game.Play("click Profiles/button", "click slots(Clone)/removeButton", "click DecisionPopup/content/confirmButton");

            Assert.False(Directory.Exists(folder));
            Assert.Single(MB.ProfilesService.Manifest);
            Assert.Equal(game.DataFolder, MB.ProfilesService.GetFolderPath());
            Assert.Contains("Menu/Profiles/profileText: Default profile", game.Screen());
        }

        [Fact]
        public void ClearingTheCurrentProfileStartsItsProgressAfresh()
        {
            using var game = new TestGame();
            MB.MetaStateService.Stats.gamesFinished = 4;
            // The count is saved before the clear, so the clear must reset both the value in
            // memory and the file.
            MB.MetaStateService.SaveState();

            game.Play("click Profiles/button", "click slots/clearButton", "click DecisionPopup/content/confirmButton");

            Assert.Equal(0, MB.MetaStateService.Stats.gamesFinished);
            Assert.Equal(0, JsonIO.GetFromFile<MetaState>(Path.Combine(game.DataFolder, MetaStateService.MetaSaveFileName)).stats.gamesFinished);
        }

        [Fact]
        public void AnOptionChangedInTheMenuSurvivesARestart()
        {
            using var game = new TestGame();

            // The first option of the VSync dropdown turns VSync off; the first fuel toggle clears
            // Wood from the fuels allowed by default.
            game.Play("click Options/button", "choose vSyncDropdown 0", "click fuelToggles/toggle/button", "click Options/popup/content/closeButton");
            game.Restart();
            game.Play("click Options/button");

            Assert.Contains("vSyncDropdown/Label: VSync off", game.Screen());
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.DoesNotContain("Wood", MB.ClientPrefsService.FuelAllowedByDefault);
        }

        [Fact]
        public void TheOptionsSkipTheTutorialAfterAsking()
        {
            using var game = new TestGame();
            Assert.False(MB.TutorialService.IsFinishedOrDisabled());

            game.Play("click Options/button", "click skipTutorialButton", "click DecisionPopup/content/confirmButton");

            Assert.True(MB.TutorialService.IsFinishedOrDisabled());
            Assert.DoesNotContain("skipTutorialButton", game.Screen());
        }

        [Fact]
        public void AResetThatReloadsTheLanguageIsSaved()
        {
            using var game = new TestGame();
            // The language and VSync are saved and the game restarted before the reset, so the
            // reset has something to undo.
            MB.ClientPrefsService.Language.Value = "pl";
            MB.ClientPrefsService.VSync.Value = 0;
            MB.ClientPrefsService.Save();
            game.Restart();

            game.Play("click Options/button", "click resetButton", "click DecisionPopup/content/confirmButton");
            // After the second restart the menu is back in English and VSync is back at 1, so the
            // reset was saved.
            game.Restart();

            Assert.Contains("Menu/Profiles/profileText: Default profile", game.Screen());
            Assert.Equal(1, MB.ClientPrefsService.VSync.Value);
        }

        [Fact]
        public void KeysAndMouseButtonsReboundInTheOptionsSurviveARestart()
        {
            using var game = new TestGame();

            game.Play("click Options/button", "click KeyBindingsTab", "click KeyBindings/slots/button", "key <Keyboard>/i", "wait 0.5",
                "choose KeyBindings/mouseSlots/dropdown 2", "click Options/popup/content/closeButton");
            game.Restart();
            game.Play("click Options/button", "click KeyBindingsTab");

            var screen = game.Screen();
            Assert.Contains("KeyBindings/slots/current: I", screen);
            Assert.Contains("KeyBindings/mouseSlots/dropdown/Label: Right mouse button", screen);
            Assert.Equal(1, MB.ClientPrefsService.PickMouseButton.Value);
        }

        [Fact]
        public void APickedLanguageReloadsTheMenuAndStays()
        {
            using var game = new TestGame();

            // Option 1 of the language dropdown asks first, since it is a community translation;
            // confirming reloads the menu in that language.
            game.Play("click Options/button", "choose languageDropdown 1");
            Assert.Contains("DecisionPopup/content/titleText: Community translation", game.Screen());
            game.Play("click DecisionPopup/content/confirmButton");
            Assert.Contains("Menu/Profiles/profileText: Profil domyślny", game.Screen());

            game.Restart();
            Assert.Contains("Menu/Profiles/profileText: Profil domyślny", game.Screen());
        }

        [Fact]
        public void TheVotingPanelShowsTheVoteServedOverTheWebAndTakesTheVote()
        {
            using var game = new TestGame();
            // The vote ends after the current date, so it is still running.
            using var server = new Server(new DateTime(2100, 1, 1));
            ShowMenuAtVotingLevel(game, server);

            // The voting data arrives over the web, so the test polls until the panel exists and
            // later until its popup is open.
            TestGame.WaitFor(() => GameObject.Find("Voting") != null);
            Assert.Contains("Menu/Voting/timeText: ", game.Screen());
            game.Play("click Voting/button");
            TestGame.WaitFor(() => GameObject.Find("Menu/Voting/popup/content").activeInHierarchy);
            Assert.Contains("Voting/popup/content/slots/desc: More goods on embark.", game.Screen());
            game.Play("click Voting/popup/content/slots/button");
            Assert.Contains("DecisionPopup/content/descText: Vote for Caravans?", game.Screen());
            game.Play("click DecisionPopup/content/confirmButton");

            // The vote is recorded by its id, and the panel is then hidden.
            Assert.Contains("vote-1", MB.MetaStateService.Marketing.completedVotes);
            Assert.DoesNotContain("Menu/Voting/", game.Screen());
        }

        [Fact]
        public void AnEndedVoteIsNotShown()
        {
            using var game = new TestGame();
            // The vote ended before the current date.
            using var server = new Server(new DateTime(2000, 1, 1));
            ShowMenuAtVotingLevel(game, server);

            // After the first answer, one more second of play lets any further request arrive; a
            // single request shows that only the data was fetched, with no image requested for the
            // ended vote.
            TestGame.WaitFor(() => server.Served > 0);
            game.Host.Execute("wait 1");
            Assert.Equal(1, server.Served);
            Assert.DoesNotContain("Menu/Voting/", game.Screen());
        }

        [Fact]
        public void TheMenuShowsTheEarlyAccessNoteTheRoadmapTheUpdateAndTheVersionAndOpensTheStorePages()
        {
            using var game = new TestGame();
            MB.MetaStateService.Stats.gamesFinished = 1;
            MB.MetaStateService.SaveState();
            // The restart after one finished game shows the early access popup and marks it as
            // shown.
            game.Restart();
            Assert.Contains("Popups/EarlyAccessPopup/content/closeButton", game.Screen());
            Assert.True(MB.MetaStateService.Marketing.earlyAccessPopupShown);
            var opened = new StringBuilder();
            // Log messages are collected, since an opened store page shows in the log as an
            // OpenURL line; the finally block removes the handler so it does not outlive the test.
            Application.LogCallback log = (message, _, _) => opened.AppendLine(message);
            Application.logMessageReceived += log;
            try
            {
                game.Play("click EarlyAccessPopup/content/closeButton", "click Roadmap/button");
                var screen = game.Screen();
                Assert.Contains("featureSlots/text: Caravans", screen);
                Assert.Contains("featureSlots(Clone)/text: Seasons", screen);
                Assert.Contains("Menu/Update/timeText: Next update: ", screen);
                Assert.Contains("Menu/Version/text: " + Application.version, screen);
                Assert.Contains("Menu/Store/text: Store page", screen);

                game.Play("click RoadmapPopup/content/confirmButton", "click Wishlist/button", "click Store/button");
                Assert.Contains("OpenURL: " + MB.Settings.platformsConfig.EpicWishlistURL, opened.ToString());
                Assert.Contains("OpenURL: http://localhost:8731/store/steam", opened.ToString());
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }

        [Fact]
        public void APlayerComingFromTheDemoIsOfferedToReplayTheTutorial()
        {
            using var game = new TestGame();
            // A non-full account whose tutorial phase is Tut2End lands on the demo popup;
            // replaying sets the phase back to None and opens the world map.
            MB.MetaStateService.Account.fullVersion = false;
            MB.MetaStateService.Tutorial.phase = TutorialPhase.Tut2End;
            MB.MetaStateService.SaveState();
            game.Restart();
            var loaded = LoadedScenes();

            game.Play("click DemoLandingPopup/content/replayTutorialButton");
            Assert.Contains("DecisionPopup/content/titleText: Replay the tutorial?", game.Screen());
            game.Play("click DecisionPopup/content/confirmButton");

            Assert.Equal(TutorialPhase.None, MB.MetaStateService.Tutorial.phase);
            Assert.Equal(MainController.WorldMapScene, loaded.First());
        }

        [Fact]
        public void TheMetaSaveIsLoadedAtTheNextStart()
        {
            using var game = new TestGame();
            MB.MetaStateService.Level.exp = 40;
            MB.MetaStateService.SaveState();

            game.Restart();

            Assert.Equal(40, MB.MetaStateService.Level.exp);
            // The session counter reads 2 after one restart.
            Assert.Equal(2, MB.MetaStateService.Stats.session);
        }

        [Fact]
        public void AMetaSaveOfAnOlderVersionIsBackedUpAndFixed()
        {
            using var game = new TestGame();
            // A meta save marked with an older version is copied to a backup file before it is
            // fixed; the experience of 5000 ends at the level's targetExp.
            MB.MetaStateService.State.version = "0.9.0";
            MB.MetaStateService.Level.exp = 5000;
            MB.MetaStateService.SaveState();

            game.Restart();

            var backup = JsonIO.GetFromFile<MetaState>(Path.Combine(game.DataFolder, "MetaSave_LastUpdate.save"));
            Assert.Equal("0.9.0", backup.version);
            Assert.Equal(MB.MetaStateService.Level.targetExp, MB.MetaStateService.Level.exp);
        }

        [Fact]
        public void ACorruptedSaveFoundAtTheStartIsReplacedByItsBackup()
        {
            using var game = new TestGame();
            MB.MetaStateService.Level.exp = 40;
            MB.MetaStateService.SaveState();
            // Saving twice lets the restart fall back to a backup that also holds 40.
            MB.MetaStateService.SaveState();
            // Text that is not valid JSON is written over the meta save, so the restart finds it
            // unreadable and offers the backup.
            File.WriteAllText(Path.Combine(game.DataFolder, MetaStateService.MetaSaveFileName), "{ broken");

            game.Restart();
            Assert.Contains("SaveCorruptionPopup/content/descText: The file progress could not be read.", game.Screen());
            game.Play("click SaveCorruptionPopup/content/backupButton");

            Assert.Equal(40, MB.MetaStateService.Level.exp);
            Assert.Contains("Menu/Profiles/profileText: Default profile", game.Screen());
        }

        [Fact]
        public void AWorldSaveOfAnOlderFormatIsReplacedAfterThePlayerIsTold()
        {
            using var game = new TestGame();
            // A world support code that differs from the current one makes the start show the
            // popup; confirming brings the saved code to the current one.
            MB.MetaStateService.SavesSupport.worldSupportCode = "W_0_1_2026";
            MB.MetaStateService.SaveState();

            game.Restart();
            game.Play("click WorldSaveSupportPopup/content/confirmButton");

            Assert.Equal(MB.Settings.savesSupportConfig.currentWorldCode, MB.MetaStateService.SavesSupport.worldSupportCode);
            Assert.Contains("Menu/Profiles/profileText: Default profile", game.Screen());
        }

        [Fact]
        public void AGameSaveOfAnOlderFormatIsDroppedAndItsRewardsGranted()
        {
            using var game = new TestGame();
            StoreGameSave(game);
            MB.MetaStateService.Gameplay.hasActiveGame = true;
            // The active game save carries an older support code; confirming the popup drops the
            // save and grants its rewards: one win and 10 Stormglass.
            MB.MetaStateService.SavesSupport.gameSupportCode = "G_0_1_2026";
            MB.MetaStateService.SaveState();

            game.Restart();
            game.Play("click GameSaveSupportPopup/content/confirmButton");

            Assert.False(MB.GameSaveService.IsSaveStored());
            Assert.Equal(1, MB.MetaStateService.Stats.gamesWon);
            Assert.Equal(10, MB.MetaStateService.Economy.metaCurrencies["Stormglass"]);
        }

        /// A small web server on a free localhost port, serving the voting data (a vote ending at the given date)
        /// and its image.
        sealed class Server : IDisposable
        {
            /// <summary>
            /// Image bytes served for any request whose path ends in .png.
            /// </summary>
            static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
            readonly HttpListener listener = new HttpListener();
            readonly string data;
            public readonly string Url;
            /// <summary>
            /// Incremented with Interlocked on the server thread and read on the test thread.
            /// </summary>
            public int Served;

            public Server(DateTime endDate)
            {
                // Binding to port 0 lets the system choose a free port, which is read and released
                // at once so the HttpListener can take it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://localhost:{port}/voting/";
                // The vote's JSON: only the end date varies, and the one feature carries the
                // English text the popup shows.
                data = "{\"startDate\":\"2000-01-01T00:00:00Z\",\"endDate\":\"" + endDate.ToString("yyyy-MM-dd") + "T00:00:00Z\",\"voteId\":\"vote-1\","
                       + "\"featuresData\":[{\"imageName\":\"caravans.png\",\"featureId\":\"caravans\",\"nameKey\":\"MenuUI_Roadmap_Feature_Caravans\","
                       + "\"descKey\":\"Vote_Caravans_Desc\",\"descTexts\":[{\"loca\":\"en\",\"text\":\"More goods on embark.\"}]}]}";
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread, so it never keeps the process alive after the tests.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener makes GetContext throw, and either exception ends the
                    // loop.
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    // Paths ending in .png get the image; any other path gets the voting JSON.
                    var body = context.Request.Url!.AbsolutePath.EndsWith(".png") ? Png : Encoding.UTF8.GetBytes(data);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    Interlocked.Increment(ref Served);
                }
            }

            /// <summary>
            /// Closing the listener stops it listening, which also ends the Serve loop.
            /// </summary>
            public void Dispose() => listener.Close();
        }
    }
}
