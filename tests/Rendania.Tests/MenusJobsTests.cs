/*
 * Drives a fresh game through scripted clicks, keys and waits, and reads the text dump that
 * `Screen()` returns to check the settlement's menu, wiki, options, abandon flow, both tutorials,
 * audio, user reports and debug tools. Most tests start from `TestGame.InANewSettlement()`, and
 * the two tutorial tests start from `new TestGame()` so they begin at the main menu. The tests set
 * static state directly (build type, debug mode flags, objectives, tutorial phase) before or
 * during play. Debug flags that outlive the game are cleared in a `finally` block.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Sound;
using Rendania.Tools.Recording;
using Rendania.Tools.Runtime;
using Rendania.Tutorial.Model;
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's menu, wiki, tutorials, audio, reports and debug tools, played through the program as
    /// the player starts it.
    public class MenusJobsTests
    {
        /// <summary>
        /// Reads the tutorial service's current phase on every access, so each assert sees the
        /// phase after the play steps just before it.
        /// </summary>
        static TutorialPhase Phase => MB.TutorialService.Phase.Value;

        /// The tutorial's text has been typed and its button shows: the player closes it.
        static void CloseTutorialText(TestGame game) => game.Play("wait 8", "click Tutorial/button");

        /// <summary>
        /// Returns an empty array when the folder was never created, so a caller's `Single()` fails
        /// as "no elements" rather than with a missing-directory exception.
        /// </summary>
        static string[] FilesIn(TestGame game, string folder)
            => Directory.Exists(Path.Combine(game.DataFolder, folder)) ? Directory.GetFiles(Path.Combine(game.DataFolder, folder)) : new string[0];

        [Fact]
        public void TheWikiOpensFromTheMenuOnItsCategoriesAndAtTheTopicThatIsAskedFor()
        {
            // The `using` disposes the game at the end of the test, even when an assert throws.
            using var game = TestGame.InANewSettlement();

            game.Play("click Menu/button", "click wikiButton");
            Assert.Contains("Popups/Wiki/content/WikiTopicsPanel/preview/labelText: Reputation", game.Screen());
            // The first category button with no index opens the buildings panel.
            game.Play("click categoryButtons(Clone)/button");
            Assert.Contains("Popups/Wiki/content/WikiBuildingsPanel/workshopPreview/nameText: Bakery", game.Screen()); // every building has its category
            // The `#2` suffix picks the second button that matches the same path, which opens the
            // races panel.
            game.Play("click categoryButtons(Clone)/button#2");
            Assert.Contains("Popups/Wiki/content/WikiRacesPanel/preview/nameText: Humans", game.Screen());

            game.Play("click Wiki/content/closeButton");
            // Pushing a topic through the blackboard opens the wiki on that topic directly, so the
            // screen shows the Seasons preview and not the races panel that was open before the
            // wiki was closed.
            MB.BlackboardService.WikiTopicRequested.OnNext(MB.Settings.seasonEffectsTopic);
            var screen = game.Screen();
            Assert.Contains("Popups/Wiki/content/WikiTopicsPanel/preview/labelText: Seasons", screen);
            // Checks the whole dump, so no leftover races panel from the earlier opening may
            // remain anywhere on screen.
            Assert.DoesNotContain("WikiRacesPanel", screen);
        }

        [Fact]
        public void TheGameMenuOpensTheOptionsBesideItAndAFinishedGameMovesOnToTheWorldMap()
        {
            using var game = TestGame.InANewSettlement();

            game.Play("click Menu/button", "click optionsButton");
            Assert.Contains("Popups/GameMenu/optionsPopup/content/languageDropdown/Label: English", game.Screen());
            game.Play("click optionsPopup/content/closeButton");
            // Closing the options popup returns to the game menu under it, and does not close the
            // menu.
            Assert.Contains("Popups/GameMenu/content/abandonButton", game.Screen());

            // Setting the objectives' flag directly stands in for finishing the game; the menu is
            // closed and reopened so its abandon button is drawn again with the new text.
            MB.StateService.GameObjectives.finished = true;
            game.Play("click GameMenu/content/closeButton", "click Menu/button");
            Assert.Contains("Popups/GameMenu/content/abandonButtonText: Move on", game.Screen());
            // Confirming "Move on" leaves the settlement: the active scene must be the world map
            // and no active game may remain in the meta state.
            game.Play("click abandonButton", "click DecisionPopup/content/confirmButton");

            Assert.Equal(MainController.WorldMapScene, SceneManager.GetActiveScene().name);
            Assert.False(MB.MetaStateService.Gameplay.hasActiveGame);
        }

        [Fact]
        public void AbandoningAGameRecordsItsLoss()
        {
            using var game = TestGame.InANewSettlement();
            // The loss counter is read before abandoning, because earlier games may already have
            // raised it; the test checks a rise of exactly one.
            var lost = MB.MetaStateService.Stats.gamesLost;

            game.Play("click Menu/button", "click abandonButton");
            Assert.Contains("Popups/DecisionPopup/content/titleText: Abandon the settlement?", game.Screen());
            game.Play("click DecisionPopup/content/confirmButton");

            // Abandoning finishes the game, adds one loss and clears the active-game flag.
            Assert.True(MB.ReputationService.IsGameFinished());
            Assert.Equal(lost + 1, MB.MetaStateService.Stats.gamesLost);
            Assert.False(MB.MetaStateService.Gameplay.hasActiveGame);
        }

        [Fact]
        public void EachPhaseOfTheFirstTutorialGameIsCompletedByWhatItAsks()
        {
            using var game = new TestGame();
            // After Continue the Cancel key is pressed before the first phase is checked.
            game.Play("click Continue/button", "key Cancel");

            Assert.Equal(TutorialPhase.CameraControl, Phase);
            Assert.Contains("Tooltips/Tutorial/textTyper/textMesh: Look around the glade", game.Screen());
            // The camera phase is completed by moving the camera, with two seconds for the phase
            // change to follow.
            game.Play("key CameraForward", "wait 2");
            Assert.Equal(TutorialPhase.Impatience, Phase);
            // Impatience and Reputation are text-only phases, each ended by closing its typed
            // text.
            CloseTutorialText(game);
            Assert.Equal(TutorialPhase.Reputation, Phase);
            CloseTutorialText(game);
            Assert.Equal(TutorialPhase.ReputationPick, Phase);

            // Taking a reputation reward and picking its first slot ends the pick phase.
            game.Play("click ReputationReward/content/button", "click ReputationRewards/content/slots/button");
            Assert.Equal(TutorialPhase.TimeControl, Phase);
            Assert.Equal(0f, Time.timeScale); // the tutorial's release of the time leaves it to the player
            // Choosing speed 1 ends the time control phase.
            game.Play("click TimeScale/speed1");
            Assert.Equal(TutorialPhase.Wood, Phase);
            // Closing the Wood phase's text takes the tutorial to the first game's end.
            CloseTutorialText(game);

            Assert.Equal(TutorialPhase.Tut1End, Phase);
        }

        [Fact]
        public void TheWorldMapsTutorialLeadsThroughTheCapitalAndTheCycleToTheEmbark()
        {
            using var game = new TestGame();
            // Sets the tutorial to the end of its second game and marks the intro done, so
            // Continue opens the world map at the world map tutorial's first phase.
            MB.TutorialService.ResetTo(TutorialPhase.Tut2End);
            MB.TutorialService.MarkIntroCompleted();
            game.Play("click Continue/button");

            Assert.Equal(TutorialPhase.WorldIntro, Phase);
            CloseTutorialText(game);
            Assert.Equal(TutorialPhase.CapitalGoal, Phase);
            CloseTutorialText(game);
            Assert.Equal(TutorialPhase.CapitalUpgrade, Phase);
            // Buying the Library in the capital's upgrade screen, then closing both screens,
            // completes the upgrade phase; the two-second waits cover the transitions in and out
            // of the capital.
            game.Play("click HUD/Citadel/button", "wait 2", "click Library", "click preview/buyButton",
                "click CapitalUpgrade/content/closeButton", "click capitalParent/HUD/closeButton", "wait 2");
            Assert.Equal(TutorialPhase.CycleIntro, Phase);
            CloseTutorialText(game);
            Assert.Equal(TutorialPhase.CyclePreFinish, Phase);
            // Ending the cycle runs the cycle's end sequence, which the fifteen-second wait lets
            // finish before the embark phase is checked.
            game.Play("click Calendar/finishButton", "click CycleEnd/content/confirmButton", "wait 15");
            Assert.Equal(TutorialPhase.EmbarkIntro, Phase);

            // Sorts the map's fields by distance from the center and takes the first one that can
            // be picked, so the nearest pickable field is clicked; `First` throws if no field
            // qualifies.
            var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));
            game.Play("wait 2", $"click Field {field.x},{field.y},{field.z}");
            // The four embark phases come in this order, and each one ends when its text is
            // closed.
            foreach (var phase in new[] { TutorialPhase.EmbarkCaravans, TutorialPhase.EmbarkDifficulty, TutorialPhase.EmbarkPoints, TutorialPhase.WorldCTA })
            {
                Assert.Equal(phase, Phase);
                CloseTutorialText(game);
            }

            Assert.True(MB.TutorialService.IsFnished());
        }

        [Fact]
        public void TheSettlementPlaysItsSeasonsMusicAndTheAmbientOfItsVillagersAndRaces()
        {
            using var game = TestGame.InANewSettlement();
            // The two-second wait gives the audio sources time to start before the playing ones
            // are collected.
            game.Play("wait 2");
            var music = MB.Biome.music;
            // Collects the clips of the sources that are playing at this moment.
            var playing = Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip).ToList();

            // A new settlement opens in Drizzle, so the first sound of Drizzle's music and ambient
            // sets must be among the playing clips.
            Assert.Contains(music.GetMusicFor(Season.Drizzle).sounds[0].Clip, playing);
            Assert.Contains(music.GetAmbientFor(Season.Drizzle).sounds[0].Clip, playing);
            // The villagers' ambient is chosen by the current villager count, and the race ambient
            // is that of the first villager's race.
            Assert.Contains(music.GetVillagersAmbientFor(MB.VillagersService.VillagerCount).sounds[0].Clip, playing);
            Assert.Contains(MB.VillagersService.Villagers.Values.First().raceModel.ambient.sound.sounds[0].Clip, playing);

            MB.CalendarService.SetNewSeason(Season.Storm);
            // Queries the audio sources again with no wait, so the Storm music must already be
            // playing when `SetNewSeason` returns.
            Assert.Contains(music.GetMusicFor(Season.Storm).sounds[0].Clip, Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip));
        }

        [Fact]
        public void AReportFromTheMenuIsSentWithTheScreensCaptureAndTheMenuComesBack()
        {
            using var game = TestGame.InANewSettlement();

            // Typing into the summary input and sending writes the report to the profile's
            // UserReports folder.
            game.Play("click Menu/button", "click reportButton", "type summaryInput The hearth went out", "click sendButton");

            // `Single()` requires exactly one report file; its JSON is expected to carry the
            // summary and, in `Screenshots[0].Capture`, the screen's text dump taken at the time
            // of the report.
            var report = JObject.Parse(File.ReadAllText(FilesIn(game, "UserReports").Single()));
            Assert.Equal("The hearth went out", (string)report["Summary"]);
            Assert.Contains("GameController/hud/Calendar/seasonText: Drizzle", (string)report["Screenshots"][0]["Capture"]);
            // After the send, the game menu that opened the report is on screen again.
            Assert.Contains("Popups/GameMenu/content/abandonButton", game.Screen());
        }

        [Fact]
        public void TheScreenshotKeyCapturesTheScreenAndTheRecordingToolsHideTheUIAndMoveTheCamera()
        {
            using var game = TestGame.InANewSettlement();
            MB.Build.type = BuildType.LocalDebug;
            // The overlay camera is read from the blackboard before any key, so later checks test
            // that same camera's mask.
            var overlay = MB.BlackboardService.OverlayCamera.Value;

            game.Play("key Screenshot");
            // The screenshot's file is a text dump of the screen, so it contains the HUD's season
            // line.
            Assert.Contains("GameController/hud/Calendar/seasonText: Drizzle", File.ReadAllText(FilesIn(game, "Screenshots").Single()));
            game.Play("key HideUI");
            // `1 << NameToLayer("UI")` is the UI layer's bit in the culling mask; if the layer
            // were 5 that bit is 32, and ANDing it with the mask gives 0 when the camera no longer
            // draws UI.
            Assert.Equal(0, overlay.cullingMask & (1 << LayerMask.NameToLayer("UI")));
            Assert.False(Cursor.visible);
            // Cancel ends the hidden-UI mode, which brings back both the UI layer bit and the
            // cursor.
            game.Play("key Cancel");
            Assert.NotEqual(0, overlay.cullingMask & (1 << LayerMask.NameToLayer("UI")));
            Assert.True(Cursor.visible);

            var camera = GameController.Instance.CameraController.CameraTransform;
            // `position` is a copy taken before the time lapse starts, so it can be compared with
            // the camera's position after one second.
            var position = camera.position;
            RecordingRuntimeTools.StartOrbitArcTimeLapse();
            game.Play("wait 1");
            Assert.NotEqual(position, camera.position);
        }

        // the main canvas is known, so the HUD hidden by its key is gone from the screen
        [Fact]
        public void TheHideUIKeyHidesTheHUDAndCancelBringsItBack()
        {
            using var game = TestGame.InANewSettlement();

            game.Play("key HideUI");
            // No line of the dump may start under the HUD's path while the UI is hidden.
            Assert.DoesNotContain("GameController/hud/", game.Screen());
            game.Play("key Cancel");
            Assert.Contains("GameController/hud/Calendar/seasonText: Drizzle", game.Screen());
        }

        [Fact]
        public void TheBuildsOverridesChooseTheNextGameTheWorldDebugModeShowsTheFieldUnderThePointerAndTheDevHotkeysOpenTheRewards()
        {
            using var game = new TestGame();
            // Sets the build type to local debug and skips the tutorial before Continue, so the
            // world map opens without the tutorial.
            MB.Build.type = BuildType.LocalDebug;
            MB.TutorialService.SkipTutorial();
            game.Play("click Continue/button");
            DebugModesRuntimeTools.WorldMap = true;
            // Overrides the biome of the next game, so the settlement founded below is Ashfen
            // whatever field is picked.
            BuildDataRuntimeTools.SetDebugBiome("Ashfen");
            try
            {
                var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));
                game.Play($"hover Field {field.x},{field.y},{field.z}");
                // In world map debug mode, hovering a field shows the field's text in the HUD's
                // debug label.
                Assert.Contains($"Transition/worldParent/HUD/DebugField/text: {field}", game.Screen());

                // Picks the first caravan, confirms the pick screen and then the decision popup,
                // which founds the settlement.
                game.Play($"click Field {field.x},{field.y},{field.z}", "click caravans/slots/button", "click pickScreen/confirmButton",
                    "click DecisionPopup/content/confirmButton");
                Assert.Equal("Ashfen", MB.Biome.Name);

                // the HUD's dev hotkeys open the reputation rewards' and the season rewards' popups
                game.Play("key DevReputationButton");
                // The asserted line ends at the colon, so only the slot's name field is checked,
                // whatever the reward's name is.
                Assert.Contains("Popups/ReputationRewards/content/slots/nameText: ", game.Screen());
                game.Play("click ReputationRewards/content/closeButton", "key DevSeasonRewardsButton");
                Assert.Contains("Popups/SeasonRewards/content/slots/nameText: ", game.Screen());
            }
            finally
            {
                // The world map debug flag stays set between games, so it is cleared even when an
                // assert fails.
                DebugModesRuntimeTools.WorldMap = false;
            }
        }
    }
}
