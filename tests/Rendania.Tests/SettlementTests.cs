/*
 * Plays a new settlement from TestGame.InANewSettlement and checks its start, save and load, map
 * generation, time, camera, glades, alerts and harvest marking. Each test opens its own TestGame
 * in a using block, so Dispose resets the frame loop and deletes that test's data folder. The
 * assembly setting in TestGame turns off parallel runs, so one test at a time uses the static
 * services read through MB. Player input goes in as text lines through Play. Screen returns only
 * what one screen command printed, and the asserts search that text. Restart boots the host again
 * on the same data folder, which is how saves are read back.
 */
using System.Linq;
using Newtonsoft.Json;
using Rendania.Controller;
using Rendania.Controller.Generator;
using Rendania.Controllers.Generator;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View.Cameras;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's start and its map, time and HUD, played through the program as the player starts it.
    public class SettlementTests
    {
        /// <summary>
        /// Every value is compared with the GameConditions the embark wrote, read after the
        /// settlement started; WasLoaded false shows the game was created, not restored from a
        /// save.
        /// </summary>
        [Fact]
        public void EmbarkingStartsANewSettlementFromTheEmbarksConditions()
        {
            using var game = TestGame.InANewSettlement();
            var conditions = MB.MetaStateService.GameConditions;

            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(GameController.IsGameActive);
            Assert.False(GameController.Instance.WasLoaded);
            Assert.Equal(conditions.biome, MB.Biome.Name);
            Assert.Equal(conditions.seed, MB.StateService.World.seed);
            Assert.Equal(conditions.initialVillagers.Count, MB.VillagersService.VillagerCount);
            // Screen lists each pickable object on a line with this prefix, so this line shows the
            // hearth was placed.
            Assert.Contains("-- pickable Hearth: Hearth", game.Screen());
        }

        [Fact]
        public void ALeftSettlementComesBackAfterARestart()
        {
            using var game = TestGame.InANewSettlement();
            // Twenty seconds of play give the time and villagers a state worth comparing after the
            // reload.
            game.Play("wait 20");
            // Names are sorted so the comparison does not depend on the order villagers are
            // restored in.
            var villagers = MB.StateService.Actors.villagers.Select(v => v.name).OrderBy(n => n).ToList();
            var time = MB.GameTimeService.Time;
            var seed = MB.StateService.World.seed;

            // Quitting through the game menu writes the save that Continue reads after the
            // restart.
            game.Play("click hud/Menu/button", "click GameMenu/content/Quit/button");
            game.Restart();
            game.Play("click Continue/button");

            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(GameController.Instance.WasLoaded);
            Assert.Equal(seed, MB.StateService.World.seed);
            Assert.Equal(villagers, MB.StateService.Actors.villagers.Select(v => v.name).OrderBy(n => n));
            // The restored time may run ahead by the frames played after loading, up to two
            // seconds, but may not fall behind the saved time.
            Assert.InRange(MB.GameTimeService.Time, time, time + 2f);
            Assert.Contains("-- pickable Storage: MainStorage", game.Screen());
        }

        // what the embark set is stored once the game has started, so a closed window keeps it
        [Fact]
        public void ASettlementStartedIsStoredEvenIfTheWindowCloses()
        {
            // Unlike the test above, no time is played, and the game is left with the quit command
            // instead of the menu.
            using var game = TestGame.InANewSettlement();
            var field = MB.MetaStateService.GameConditions.worldField;
            var town = MB.WorldStateService.GetField(field).name;

            game.Play("quit");
            game.Restart();
            game.Play("click Continue/button");

            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(GameController.Instance.WasLoaded);
            Assert.Equal(town, MB.WorldStateService.GetField(field).name);
        }

        // a game save that cannot be written tells the player and stops the Quit; the
        // popup's button saves and leaves; a save that cannot be read, deleted, leaves the settlement gone
        [Fact]
        public void AGameSaveThatFailsShowsTheErrorPopupAndOneThatCannotBeReadIsDeleted()
        {
            using var game = TestGame.InANewSettlement();
            // A directory at the backup file's path makes writing that file fail; File.Delete
            // first clears any backup from earlier play and does nothing if there is none.
            var backup = System.IO.Path.Combine(MB.ProfilesService.GetFolderPath(), "Save_Backup.save");
            System.IO.File.Delete(backup);
            System.IO.Directory.CreateDirectory(backup);

            game.Play("click hud/Menu/button", "click GameMenu/content/Quit/button");
            // The null-conditional gives null when no popup is found, and Assert.True fails on
            // null as well as on false.
            Assert.True(GameObject.Find("errorPopup")?.activeInHierarchy);
            // The game scene is still active, so the failed save stopped the Quit.
            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);

            // With the directory gone, the popup's button can write the backup and the save.
            System.IO.Directory.Delete(backup);
            game.Play("click errorPopup/menuButton");
            Assert.Equal(MainController.MenuScene, SceneManager.GetActiveScene().name);
            Assert.True(System.IO.File.Exists(backup)); // saved: the save before became the backup

            var save = System.IO.Path.Combine(MB.ProfilesService.GetFolderPath(), "Save.save");
            // The field is read from the meta state in memory before the cut save is opened.
            var field = MB.MetaStateService.GameConditions.worldField;
            // Cutting the save to its first 3000 characters leaves text that cannot be read;
            // Substring throws if the file is shorter than that.
            System.IO.File.WriteAllText(save, System.IO.File.ReadAllText(save).Substring(0, 3000));
            // Continue fails to read the cut save and opens the corruption popup, whose delete
            // button removes the file.
            game.Play("click Continue/button", "click SaveCorruptionPopup/content/deleteButton");
            Assert.Equal(MainController.WorldMapScene, SceneManager.GetActiveScene().name);
            Assert.False(System.IO.File.Exists(save));
            // The field can be picked again because no save holds a settlement on it any more.
            Assert.True(MB.WorldMapService.CanBePicked(field, null));
        }

        // the settlement's map is what its seed generates, and another seed makes another map
        [Fact]
        public void TheMapIsWhatTheGamesSeedGenerates()
        {
            using var game = TestGame.InANewSettlement();
            var world = MB.StateService.World;

            // Generate rebuilds a map from the seed alone, so equal results show that the stored
            // world came from that seed.
            var same = Generate(world.seed);
            var other = Generate(world.seed + 1);

            // Only the resources' positions are compared, ordered by Key so that the dictionaries'
            // own order does not matter.
            Assert.Equal(world.naturalResources.Keys.OrderBy(Key), same.naturalResources.Keys.OrderBy(Key));
            // Serialising both field collections to JSON compares their whole contents by value.
            Assert.Equal(JsonConvert.SerializeObject(same.fields), JsonConvert.SerializeObject(world.fields));
            Assert.NotEqual(same.naturalResources.Keys.OrderBy(Key), other.naturalResources.Keys.OrderBy(Key));

            static GameWorldState Generate(int seed)
            {
                // Only the map name is copied, so the generator gets the same map settings and
                // none of the generated state.
                var world = new GameWorldState { map = MB.StateService.World.map };
                new MapGenerator(MB.BiomeService.Generation, MB.Settings.GetMap(world.map), new System.Random(seed), seed).Generate(world);
                return world;
            }

            // Key orders fields by x and then by y while y stays within 0 to 999; for example,
            // (12, 34) gives 12034 and (12, 35) gives 12035.
            static int Key(Vector2Int field) => field.x * 1000 + field.y;
        }

        // time and the calendar go on; a season ends after its length and the HUD shows the next one
        [Fact]
        public void TheCalendarMovesToTheNextSeasonWhenItsTimeIsUp()
        {
            using var game = TestGame.InANewSettlement();
            Assert.Equal(Season.Drizzle, MB.CalendarService.Season);
            Assert.Contains("Calendar/seasonText: Drizzle", game.Screen());

            // Waiting one second past the time left crosses the season boundary with a margin for
            // frame steps.
            game.Play($"wait {MB.CalendarService.GetTimeTillNextSeasonChange() + 1f}");

            Assert.Equal(Season.Clearance, MB.CalendarService.Season);
            Assert.Contains("Calendar/seasonText: Clearance", game.Screen());
            game.Play("hover Calendar/tooltipTrigger");
            // The tooltip's text starts with the year and the season that is ending, so only that
            // start is matched.
            Assert.Contains("Tooltips/Simple/descText: Year 1. Clearance ends in", game.Screen());
        }

        // the pause key stops the game's time, a speed key and the HUD's speed buttons change its pace
        [Fact]
        public void PauseAndSpeedsFromTheKeysAndTheHUD()
        {
            using var game = TestGame.InANewSettlement();

            game.Play("key Pause");
            var paused = MB.GameTimeService.Time;
            game.Play("wait 5");
            // While paused, five seconds of waiting leave the game time exactly where it was.
            Assert.Equal(paused, MB.GameTimeService.Time);
            Assert.Contains("TimeScale/speedText: x0", game.Screen());

            game.Play("key GameSpeed3", "wait 5");
            Assert.Equal(2f, MB.TimeScaleService.Scale.Value);
            // At scale 2, five seconds of waiting make 10 seconds of game time; the bound of 12
            // leaves room for the frames run with the key line.
            Assert.InRange(MB.GameTimeService.Time - paused, 10f, 12f);

            game.Play("click TimeScale/speed4");
            Assert.Equal(3f, MB.TimeScaleService.Scale.Value);
            game.Play("click TimeScale/pauseButton");
            Assert.True(MB.TimeScaleService.IsPaused());
        }

        // a new settlement opens with its hearth in view
        [Fact]
        public void ANewSettlementOpensOverItsHearth()
        {
            using var game = TestGame.InANewSettlement();

            // The hearth's world position is projected into screen pixels by the main camera.
            var hearth = GameController.Instance.MainCamera.WorldToScreenPoint(MB.BuildingsService.GetMainHearth().transform.position);

            Assert.InRange(hearth.x, 0f, Screen.width);
            Assert.InRange(hearth.y, 0f, Screen.height);
        }

        // the camera moves with the movement keys and stays over the map
        [Fact]
        public void TheCameraMovesWithTheKeysWithinTheMap()
        {
            using var game = TestGame.InANewSettlement();
            var camera = GameController.Instance.CameraController.transform;
            var start = camera.position;

            game.Play("key CameraRight", "wait 1");
            Assert.True(camera.position.x > start.x);

            // Forty presses push the camera well past the map's left edge, so an exact 0 after two
            // seconds shows it is held there.
            for (var i = 0; i < 40; i++)
                game.Play("key CameraLeft");
            game.Play("wait 2");
            Assert.Equal(0f, camera.position.x);
        }

        // cutting the last tree between the settlement and a glade reveals the glade, its deposits and its fog
        [Fact]
        public void CuttingATreeBesideAGladeRevealsIt()
        {
            using var game = TestGame.InANewSettlement();
            // Takes the first natural resource with a glade among its four neighbours; First
            // throws if the map has none.
            var tree = MB.ResourcesService.NaturalResources.Values.First(t => Neighbours(t.Field).Any(f => MB.GladesService.IsGlade(f)));
            // Neighbours that are not glades come back as null and are skipped.
            var glade = Neighbours(tree.Field).Select(MB.GladesService.GetGlade).First(g => g != null);
            // The deposit fields and the count of fogged glades are taken before the harvest
            // changes them.
            var deposits = glade.deposits.Select(d => d.field).ToList();
            var fogged = MB.GladesService.Glades.Count;

            // Harvest is called on the resource itself, so the tree goes at once.
            tree.Harvest();

            Assert.True(glade.wasDiscovered);
            Assert.DoesNotContain(glade, MB.GladesService.Glades);
            // The drop in fogged glades has to equal the discovered count in the stats, however
            // many glades the harvest revealed.
            Assert.Equal(fogged - MB.GladesService.Glades.Count, MB.StateService.Stats.discoveredGlades);
            Assert.All(deposits, f => Assert.True(MB.DepositsService.Deposits.ContainsKey(f)));

            // Only the four orthogonal neighbours are checked, not the diagonals.
            static Vector2Int[] Neighbours(Vector2Int f)
                => new[] { new Vector2Int(f.x + 1, f.y), new Vector2Int(f.x - 1, f.y), new Vector2Int(f.x, f.y + 1), new Vector2Int(f.x, f.y - 1) };
        }

        // the monitors' alerts show on the HUD while their condition holds; a dismissed one goes
        [Fact]
        public void AlertsShowOnTheHUDUntilDismissed()
        {
            using var game = TestGame.InANewSettlement();
            // Two seconds let the monitors check their conditions; the fire is low at the start.
            game.Play("wait 2");
            Assert.Contains("Monitors/slots/content/contentText: The fire is low", game.Screen());

            game.Play("click Monitors/slots/content/hideButton", "wait 2");

            Assert.DoesNotContain("contentText: The fire is low", game.Screen());
        }

        // a harvest slot puts the map in harvest mode, and a click marks the tree under the pointer
        [Fact]
        public void AHarvestSlotMarksTheClickedTrees()
        {
            using var game = TestGame.InANewSettlement();
            var origin = MB.StateService.World.origin;
            // Picks the Oak nearest the origin by Manhattan distance; for example, an oak at
            // origin + (3, -2) scores 5.
            var tree = MB.ResourcesService.NaturalResources.Values.Where(t => t.Model.Name == "Oak")
                .OrderBy(t => Mathf.Abs(t.Field.x - origin.x) + Mathf.Abs(t.Field.y - origin.y)).First();

            // The slot button switches the map to harvest mode, and the next click, given as x,y,
            // goes to that field.
            game.Play("click Harvest/Oak/button", $"click {tree.Field.x},{tree.Field.y}");

            Assert.True(tree.IsMarked);
            Assert.Contains($"-- picked: NaturalResource {tree.Field.x},{tree.Field.y} (marked)", game.Screen());
            // In cancel mode the same click takes the mark off.
            game.Play("click Harvest/Cancel/button", $"click {tree.Field.x},{tree.Field.y}");
            Assert.False(tree.IsMarked);
        }
    }
}
