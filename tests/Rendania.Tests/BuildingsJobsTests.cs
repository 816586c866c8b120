/*
 * Drives a new settlement through TestGame's host commands (hover, click, rclick, key, slide,
 * wait) as a player would, then checks the result in the game's services and in the text that
 * game.Screen() returns. Settlement starts each game at its highest speed. The helpers turn a
 * building's name into clicks in the build menu, a Transform into the host's parent/name#n click,
 * and a panel into the two clicks that assign a worker. Standing places finished buildings
 * directly, with no build menu and no construction. Each game is disposed at the end of its test
 * through using.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Buildings.UI.Altar;
using Rendania.Model;
using Rendania.Services;
using Rendania.Tools.Runtime;
using Rendania.View.HUD.Construction;
using Rendania.View.Popups.Recipes;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's buildings: construction, panels and workers, production and recipes, storage and
    /// goods, glade events, the altar and the hearth, played through the program as the player starts it.
    public class BuildingsJobsTests
    {
        /// <summary>
        /// Free and OtherFree are fields the tests build on and move to. HearthField holds the main
        /// hearth, so a click there opens the Hearth panel and a building can't be placed on it.
        /// </summary>
        static readonly Vector2Int Free = new Vector2Int(31, 25);
        static readonly Vector2Int OtherFree = new Vector2Int(25, 24);
        const string HearthField = "28,28";


        /// A new settlement whose game runs at its highest speed.
        static TestGame Settlement()
        {
            var game = TestGame.InANewSettlement();
            // Only the glade test later slows the game, with GameSpeed1.
            game.Play("key GameSpeed4");
            return game;
        }

        static string At(Vector2Int field) => $"{field.x},{field.y}";

        static int Stored(string good) => MB.StorageService.Main.GetAmount(good);

        /// <summary>
        /// The path is built root first, so a Camp under Panels under Canvas gives
        /// Canvas/Panels/Camp.
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// A click on the object as the host names it: its parent's and its own name, the n-th of those so named.
        static void Click(TestGame game, Transform target)
        {
            // The target must have a parent. The index is 1-based among every transform whose path
            // ends in the same two names, in the order FindObjectsOfType returns them: if the
            // target is the second such match, the command reads parent/name#2.
            var name = target.parent.name + "/" + target.name;
            var same = Object.FindObjectsOfType<Transform>().Where(t => PathOf(t).EndsWith("/" + name)).ToList();
            game.Play($"click {name}#{same.IndexOf(target) + 1}");
        }

        /// The building's category opened in the build menu and the building picked there: it follows the pointer.
        internal static void PickInBuildMenu(TestGame game, string building)
        {
            // Both First calls throw if nothing matches, so the building must already be shown
            // under its category.
            var model = MB.Settings.GetBuilding(building);
            var category = Object.FindObjectsOfType<BuildingsCategorySlot>().First(s => s.Category == model.category);
            Click(game, category.transform.Find("button"));
            // The slot is matched by the text it shows, not by the building's id, so
            // displayName.Text must equal that text.
            var slot = Object.FindObjectsOfType<BuildingSlot>().First(s => s.transform.Find("nameText").GetComponent<TMP_Text>().text == model.displayName.Text);
            Click(game, slot.transform.Find("button"));
        }

        /// A building standing finished at the field, as the settlement's first buildings are made.
        static T Standing<T>(string building, Vector2Int field) where T : Building
            => (T)BuildingsFactory.CreateCompleted(MB.Settings.GetBuilding(building), field);

        /// <summary>
        /// The building's panel must already be open. The first click opens its worker slot and the
        /// second picks the first entry of the menu that opens.
        /// </summary>
        static void AssignWorker(TestGame game, string panel) =>
            game.Play($"click Panels/{panel}/content/workersPanel/slots/button", "click workersPanel/menu/slots/button");

        [Fact]
        public void ABuildingPickedInTheBuildMenuIsBuiltMovedAndRemovedWithItsMaterialsBack()
        {
            using var game = Settlement();

            PickInBuildMenu(game, "WoodcuttersCamp");
            // One press of the rotation key before placing gives Rotation 1.
            game.Play($"hover {At(Free)}", "key Building rotation", $"click {At(Free)}");
            var camp = MB.BuildingsService.Constructions.Values.Single();
            Assert.Equal(1, camp.Rotation);
            game.Play("wait 10");
            Assert.True(camp.BuildingState.finished);
            // Wood starts at 20, as the goods HUD test shows, so the camp took 4.
            Assert.Equal(16, Stored("Wood"));

            game.Play($"click {At(Free)}", "click Panels/Camp/content/moveButton", $"click {At(OtherFree)}");
            Assert.Equal(OtherFree, camp.Field);

            // Removal takes the button, the building and a confirmation. All 4 wood comes back, so
            // the total returns to 20.
            game.Play("click Construction/destructionButton", $"click {At(OtherFree)}", "click DecisionPopup/content/confirmButton");
            Assert.Empty(MB.BuildingsService.Camps);
            Assert.Equal(20, Stored("Wood"));
        }

        // the goods locked for a construction when the game is left are brought after Continue
        [Fact]
        public void AConstructionLeftWhileItsGoodsAreFetchedIsBuiltAfterContinue()
        {
            using var game = Settlement();

            PickInBuildMenu(game, "WoodcuttersCamp");
            game.Play($"hover {At(Free)}", $"click {At(Free)}", "click hud/Menu/button", "click GameMenu/content/Quit/button");
            game.Play("click Continue/button", "key GameSpeed4", "wait 12");

            // The camp was placed but not yet built when the game was quit. After Continue it
            // still finishes with 16 wood, the same as without leaving.
            Assert.True(MB.BuildingsService.Camps.Values.Single().BuildingState.finished);
            Assert.Equal(16, MB.StorageService.Main.GetFullAmount("Wood"));
        }

        // a move is cancelled with the back key, the cancel click or the game menu,
        // the building left where it stood; a new pick in the build menu drops the building still in hand
        [Fact]
        public void ABuildingsMoveIsCancelledWithTheBackKeyARightClickOrTheGameMenuAndANewPickDropsTheOneInHand()
        {
            using var game = Settlement();
            PickInBuildMenu(game, "WoodcuttersCamp");
            game.Play($"hover {At(Free)}", $"click {At(Free)}", "wait 10");
            var camp = MB.BuildingsService.Camps.Values.Single();

            // Each try ends with a click on OtherFree that would place the building if the move
            // were still going, so Field staying Free proves the cancel.
            game.Play($"click {At(Free)}", "click Panels/Camp/content/moveButton", $"hover {At(OtherFree)}", "key Cancel", $"click {At(OtherFree)}");
            Assert.Equal(Free, camp.Field);
            game.Play($"click {At(Free)}", "click Panels/Camp/content/moveButton", $"hover {At(OtherFree)}", $"rclick {At(OtherFree)}", $"click {At(OtherFree)}");
            Assert.Equal(Free, camp.Field);
            Assert.False(camp.BuildingState.lifted);
            game.Play($"click {At(Free)}", "click Panels/Camp/content/moveButton", $"hover {At(OtherFree)}", "click hud/Menu/button");
            Assert.Equal(Free, camp.Field);
            Assert.False(camp.BuildingState.lifted);

            game.Play("key Cancel");
            PickInBuildMenu(game, "WoodcuttersCamp");
            game.Play($"hover {HearthField}", $"click {HearthField}");
            PickInBuildMenu(game, "WoodcuttersCamp");
            game.Play($"hover {At(OtherFree)}", $"click {At(OtherFree)}", "hover 24,24", $"click {HearthField}");
            // The first pick's click on the taken hearth field placed nothing. Single shows that
            // only the camp from the second pick was placed. The closing click on HearthField
            // opens the hearth's panel instead of placing anything.
            Assert.Equal(OtherFree, MB.BuildingsService.Constructions.Values.Single().Field);
            Assert.Contains("Panels/Hearth/content/nameText: Hearth", game.Screen());
        }

        [Fact]
        public void ABuildingIsNotPlacedOnATakenFieldNorOnAGladeNotYetRevealed()
        {
            using var game = Settlement();
            // The first field of the first glade is expected to be hidden at the start of a new
            // settlement.
            var hidden = MB.GladesService.Glades.First().fields.First();

            PickInBuildMenu(game, "WoodcuttersCamp");
            // No hover comes first, and neither click places anything: the first falls on the
            // hearth's taken field.
            game.Play($"click {HearthField}", $"click {At(hidden)}");
            Assert.Empty(MB.BuildingsService.Constructions);

            game.Play($"click {At(Free)}");
            Assert.Single(MB.BuildingsService.Constructions);
        }

        [Fact]
        public void ABakeryPickedAsABlueprintAndBuiltGetsABakerFromItsPanelWhoBakesFlatbreadUntilReleased()
        {
            using var game = Settlement();
            var stored = 0;
            // Counts every Flatbread that comes through GoodAdded, whichever building adds it.
            MB.GameBlackboardService.GoodAdded.Where(g => g.name == "Flatbread").Subscribe(g => stored += g.amount);

            // The first blueprint of the reputation reward is taken before the Bakery is picked in
            // the build menu.
            game.Play("click ReputationReward/content/button", "click ReputationRewards/content/slots/button");
            PickInBuildMenu(game, "Bakery");
            game.Play($"hover {At(Free)}", $"click {At(Free)}", "wait 15", $"click {At(Free)}");
            Assert.Contains("Panels/Simple/content/nameText: Bakery", game.Screen());
            AssignWorker(game, "Simple");
            var bakery = MB.BuildingsService.Workshops.Values.Single();
            // A worker slot holds a villager id, and 0 when empty, as the release check below
            // shows.
            var baker = MB.VillagersService.GetVillager(bakery.state.workers[0]);
            Assert.Equal("Baker", baker.Profession);
            game.Play("wait 25");
            Assert.True(stored >= 5);

            // A right click on a filled worker slot releases the worker, who goes back to the
            // default profession.
            game.Play("rclick Panels/Simple/content/workersPanel/slots/button");
            Assert.Equal(0, bakery.state.workers[0]);
            Assert.Equal(MB.Settings.DefaultProfession.Name, baker.Profession);
        }

        [Fact]
        public void AWorkshopStopsProducingAGoodOnceTheStorageHoldsItsLimit()
        {
            using var game = Settlement();
            var produced = 0;
            // Counts only what production reports for Flatbread.
            MB.ProductionService.OnGoodProducedAmount("Flatbread").Subscribe(amount => produced += amount);
            // Standing skips construction, so the bakery's panel can be opened at once.
            Standing<Workshop>("Bakery", Free);

            MB.GameBlackboardService.RecipesPopupRequested.OnNext(new RecipesPopupRequest(false));
            // One press of increaseButton shows 1 in limitText.
            game.Play("click Popups/Recipes/content/workshopSlots/recipeSlot/limitPanel/increaseButton");
            Assert.Contains("Popups/Recipes/content/workshopSlots/recipeSlot/limitText: 1", game.Screen());
            game.Play("click Popups/Recipes/content/closeButton", $"click {At(Free)}");
            AssignWorker(game, "Simple");
            game.Play("wait 25");

            // The limit set in the popup is read back as the global one. With it at 1, no
            // Flatbread is counted in 25 waits.
            Assert.Equal(1, MB.WorkshopsService.GetGlobalLimitFor("Flatbread"));
            Assert.Equal(0, produced);
        }

        [Fact]
        public void TheGoodsHUDAndTheMainStorageShowTheStoredGoodsAndTheirTrends()
        {
            using var game = Settlement();

            // The tooltip of the first goods slot's trend marker starts with the current amount,
            // 20.
            game.Play("hover GameController/hud/Goods/goodsParent/goodsSlots/trendMarker/trigger");
            Assert.Contains("Now: 20. Average of the last ten minutes", game.Screen());

            // 24,28 is a field of the main storage.
            game.Play("click 24,28");
            var screen = game.Screen();
            Assert.Contains("Panels/Storage/content/nameText: Main Storage", screen);
            Assert.Contains("Panels/Storage/content/goodsPanel/slots/counter: 20", screen);
        }

        [Fact]
        public void AStorageLimitSetOnABuildingIsTheOneTheNextBuildingOfItsKindStartsWith()
        {
            using var game = Settlement();
            Standing<Camp>("WoodcuttersCamp", Free);

            // The slider sets 4 on the standing camp, and the new camp's construction reads the
            // same 4 back as its unload limit.
            game.Play($"click {At(Free)}", "slide Panels/Camp/content/storagePanel/limitSlider 4");
            PickInBuildMenu(game, "WoodcuttersCamp");
            game.Play($"hover {At(OtherFree)}", $"click {At(OtherFree)}");

            Assert.Equal(4, ((Camp)MB.BuildingsService.Constructions.Values.Single()).storage.GetUnloadLimit());
        }

        // the trading post that the traders come to
        [Fact]
        public void ATradingPostBuiltFromTheBuildMenuShowsTheNextTraderWhenPicked()
        {
            using var game = Settlement();

            PickInBuildMenu(game, "TradingPost");
            game.Play($"hover {At(Free)}", $"click {At(Free)}", "wait 10", $"click {At(Free)}");

            Assert.Contains("Popups/Trader/content/noTraderPanel/nameText: Next: ", game.Screen());
            // The trading post cost 5 of the starting 20 wood.
            Assert.Equal(15, Stored("Wood"));
        }

        [Fact]
        public void AGladeEventIsSearchedByAScoutAndItsRewardReplacesItsPenalty()
        {
            using var game = Settlement();
            // Of the glades holding relics, the one nearest the origin is picked. edge is the
            // first of its fields' four neighbours that has a natural resource, and First throws
            // if none has one.
            var glade = MB.GladesService.Glades.Where(g => g.relics.Any()).OrderBy(MB.GladesService.GetDistanceToOrigin).First();
            var edge = glade.fields.SelectMany(f => new[] { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right }.Select(d => f + d))
                .First(MB.ResourcesService.HasNaturalResource);
            MB.ResourcesService.GetNaturalResource(edge).Harvest();
            var relic = MB.BuildingsService.Relics.Values.Single();
            // After the harvest the test expects exactly one relic and a construction rate lowered
            // to 0.8.
            Assert.Equal(0.8f, MB.EffectsService.GetConstructionRate(), 3);

            game.Play($"click {At(relic.Field)}");
            AssignWorker(game, "Relic");
            // At GameSpeed1 the 45 waits still end in Drizzle. The sets button picks the relic's
            // first reward set before the search starts.
            game.Play("key GameSpeed1", "click Panels/Relic/content/rewards/sets/button", "click Panels/Relic/content/startButton", "wait 45");
            Assert.Equal(Season.Drizzle, MB.CalendarService.Season);

            Assert.True(relic.IsInvestigationFinished());
            // The finished search lifts the penalty, taking the rate from 0.8 back to 1.
            Assert.Equal(1f, MB.EffectsService.GetConstructionRate(), 3);
            game.Play("wait 30");
            Assert.Equal(35, Stored("Wood"));
        }

        // the altar comes with its first charge, built from the build menu, its effect paid with a villager
        [Fact]
        public void AnAltarBuiltFromTheBuildMenuGrantsTheEffectPickedForTheVillagersItCosts()
        {
            using var game = Settlement();
            // Counted before the build so the altar's price can be checked as exactly one
            // villager.
            var villagers = MB.VillagersService.VillagerCount;

            PickInBuildMenu(game, "Altar");
            game.Play($"hover {At(Free)}", $"click {At(Free)}", "wait 15", $"click {At(Free)}");
            // The effect slot is found by its shown name and clicked through the host like any
            // button.
            var slot = Object.FindObjectsOfType<AltarEffectSlot>().First(s => s.transform.Find("nameText").GetComponent<TMP_Text>().text == "Builders' Blessing");
            Click(game, slot.transform.Find("button"));

            Assert.True(MB.PerksService.HasPerk("BuildersBlessing"));
            Assert.Equal(villagers - 1, MB.VillagersService.VillagerCount);
            Assert.Contains("Value of the allowed treasures: 0", game.Screen());
        }

        // a new profile's hearth burns what can be burned
        [Fact]
        public void AFireKeeperBurnsTheAllowedFuelAndASacrificeGivesItsEffect()
        {
            using var game = Settlement();
            var hearth = MB.BuildingsService.GetMainHearth();

            // The fire keeper assigned from the hearth panel burns wood from storage, so wood
            // falls below its starting 20 within 10 waits.
            game.Play($"click {HearthField}");
            AssignWorker(game, "Hearth");
            game.Play("wait 10");
            Assert.True(hearth.IsFireOn());
            Assert.True(Stored("Wood") < 20);

            // One sacrifice press takes the construction rate from 1 to 1.2 and shows 1 of 2
            // stacks.
            game.Play("click Panels/Hearth/content/sacrificesSlots/increaseButton");
            Assert.Equal(1.2f, MB.EffectsService.GetConstructionRate(), 3);
            Assert.Contains("Panels/Hearth/content/sacrificesSlots/stacksText: 1/2", game.Screen());
        }

        [Fact]
        public void AHearthWithoutFuelGoesOut()
        {
            using var game = Settlement();
            var hearth = MB.BuildingsService.GetMainHearth();
            var wentOut = false;
            MB.GameBlackboardService.OnHearthDiedDown.Subscribe(_ => wentOut = true);
            // The hearth gets only 1 wood and no fire keeper, so within 10 waits it goes out and
            // OnHearthDiedDown fires.
            hearth.AddFuel(new Good("Wood", 1));

            game.Play("wait 10");

            Assert.False(hearth.IsFireOn());
            Assert.True(wentOut);
        }

        [Fact]
        public void TheConsoleCommandsOfBuildingsGoodsAndTheAltarChangeTheSettlement()
        {
            using var game = Settlement();

            // AddGood gets lowercase clay and RemoveGood gets Clay. The test expects both to reach
            // the same good: 12 added and 5 removed leave 7.
            GoodsRuntimeTools.AddGood("clay", 12);
            GoodsRuntimeTools.RemoveGood("Clay", 5);
            BuildingsRuntimeTools.Unlock("Altar");
            AltarRuntimeTools.AddAltarEffect("SlowEmbers");

            Assert.Equal(7, GoodsRuntimeTools.GetGoodAmount("Clay"));
            // Unlocking the altar is expected to show the Special category in the construction
            // menu, and SlowEmbers to set the fuel rate to 0.75.
            Assert.Contains("Construction/categoriesSlots(Clone)/nameText: Special", game.Screen());
            Assert.Equal(0.75f, MB.EffectsService.GetFuelRate(), 3);
        }
    }
}
