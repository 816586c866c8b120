/*
 * Plays the settlement's villager systems (work, deaths and leaving, saving, housing, food,
 * resolve, favoring, reputation and newcomers) through a TestGame whose scripted commands click,
 * hover, press keys and wait, then reads the static MB services and the screen text to check the
 * result. Every test first makes a new settlement. The local InANewSettlement skips the tutorial,
 * consumes meta rewards, continues to the world map and embarks on the pickable field nearest the
 * centre. The other helpers place buildings on free fields by the hearth, pick buildings from the
 * build menu and give work on a building's panel. Service state is read between commands, so every
 * assertion depends on the order and length of the waits before it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.Characters.Villagers;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Tools.Runtime;
using Rendania.View.HUD.Construction;
using Rendania.WorldMap;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's villagers: professions, needs, housing, resolve and newcomers, played through the
    /// program as the player starts it.
    public class VillagersJobsTests
    {
        /// Game time passes at the game's highest speed.
        static void Wait(TestGame game, float seconds)
        {
            // The scale is set to 3 and the host waits a third of the seconds, so the game
            // advances about the full amount: Wait(game, 30) plays "wait 10", which at scale 3
            // covers 30 seconds of game time.
            MB.TimeScaleService.Change(3f, true);
            game.Play($"wait {seconds / 3f}");
        }

        /// A new settlement on a profile that has the given meta rewards.
        static TestGame InANewSettlement(params string[] metaRewards)
        {
            var game = new TestGame();
            // Without the skip, Continue takes a first-time profile through the intro to a
            // tutorial game instead of the world map.
            MB.TutorialService.SkipTutorial();
            // Rewards are consumed before Continue, so their effects are in place before the world
            // map and the settlement load.
            foreach (var reward in metaRewards)
                MB.Settings.GetMetaReward(reward).Consume();
            game.Play("click Continue/button");
            // The fields are ordered by cubic distance to the centre before the first pickable one
            // is taken, so the same field is chosen on each run; First throws if no field can be
            // picked.
            var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));
            // Clicking the field opens the embark screen; then the first caravan slot is taken,
            // the pick screen is confirmed and the decision popup that follows is confirmed, which
            // loads the game.
            game.Play($"click Field {field.x},{field.y},{field.z}", "click caravans/slots/button", "click pickScreen/confirmButton", "click DecisionPopup/content/confirmButton");
            game.Host.Settle();
            return game;
        }

        /// <summary>
        /// The first hearth's field, widened to a Vector2 so that FreeFieldNear can measure
        /// distances from it.
        /// </summary>
        static Vector2 Hearth => MB.BuildingsService.Hearths.Values.First().Field;

        /// <summary>
        /// The form "x,y" in which host commands such as hover and click name a map field.
        /// </summary>
        static string At(Vector2Int field) => $"{field.x},{field.y}";

        /// The free fields for a building nearest to the point.
        static Vector2Int FreeFieldNear(Vector2 point) => MB.MapService.Fields.objects.Select(f => f.Pos)
            .Where(f => new[] { f, f + Vector2Int.right, f + Vector2Int.up, f + Vector2Int.one }
                .All(p => MB.MapService.InBounds(p) && MB.MapService.GetObjectOn(p) == null && !MB.GladesService.IsGlade(p)))
            .OrderBy(f => ((Vector2)f - point).sqrMagnitude)
            .First();

        /// A building of that model finished on the free fields nearest to the hearth (as a glade's buildings are).
        static T Build<T>(string model) where T : Building
            => (T)BuildingsFactory.CreateCompleted(MB.Settings.GetBuilding(model), FreeFieldNear(Hearth));

        /// A building picked in its category of the build menu and placed on the free fields nearest to the point.
        static Vector2Int BuildFromMenu(TestGame game, string building, Vector2 near)
        {
            // The model's category picks the build menu tab, and its display name picks the
            // building slot inside that tab.
            var model = MB.Settings.GetBuilding(building);
            // Single throws unless exactly one category slot matches, so a missing or doubled tab
            // fails here rather than at placement.
            Click(game, Object.FindObjectsOfType<BuildingsCategorySlot>().Single(s => s.Category == model.category));
            // Building slots are matched by the visible text of their nameText label, not by the
            // model's name.
            Click(game, Object.FindObjectsOfType<BuildingSlot>().Single(s => s.transform.Find("nameText").GetComponent<TMP_Text>().text == model.displayName.Text));
            // The field is chosen after the menu is open and is returned to the caller, which
            // later clicks it to open the building's panel.
            var field = FreeFieldNear(near);
            game.Play($"hover {At(field)}", $"click {At(field)}");
            return field;
        }

        /// A click on the slot's button, as the host names it: the slot's and the button's name, the n-th so named.
        static void Click(TestGame game, Component slot)
        {
            // The host names a button by its parent's name and its own, e.g. "slot/button".
            var name = slot.name + "/button";
            // Every transform in the scene whose parent-and-own name matches is collected, so
            // buttons with the same name in other slots can be told apart by position.
            var same = Object.FindObjectsOfType<Transform>().Where(t => t.parent != null && t.parent.name + "/" + t.name == name).ToList();
            // The position is 1-based: with three matching slots, the second one is clicked as
            // "click slot/button#2".
            game.Play($"click {name}#{same.IndexOf(slot.transform.Find("button")) + 1}");
        }

        /// A villager of the first race offered given work at the building's first free worker slot, on its panel.
        static void AssignWorker(TestGame game, Vector2Int building, string panel)
            => game.Play($"click {At(building)}", $"click Panels/{panel}/content/workersPanel/slots/button", "click workersPanel/menu/slots/button");

        /// The buttons on the screen that are not interactable.
        static string NotInteractable(TestGame game) => game.Screen().Split('\n').FirstOrDefault(l => l.StartsWith("-- not interactable:")) ?? "";

        /// <summary>
        /// Races is indexed by race name, so a race that is not present throws KeyNotFoundException
        /// before First is reached.
        /// </summary>
        static Villager AVillagerOf(string race) => MB.VillagersService.Races[race].First();

        /// <summary>
        /// Tests index the result with 0 and 1, so they need at least two races revealed at the
        /// start.
        /// </summary>
        static string[] RacesPresent() => MB.RacesService.ReaveledRaces.Select(r => r.Name).ToArray();

        /// <summary>
        /// Only the four orthogonal neighbours count as adjacent; diagonal fields do not.
        /// </summary>
        static readonly Vector2Int[] Sides = { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right };

        /// The fewest trees that stand between the settlement's first glade and another glade, from the first glade on.
        static List<Vector2Int> TreesToAGlade()
        {
            // A field counts as a tree only inside the map bounds and while it still has a natural
            // resource.
            bool IsTree(Vector2Int field) => MB.MapService.InBounds(field) && MB.ResourcesService.HasNaturalResource(field);
            // Breadth-first search through trees: cameFrom records each tree's predecessor and
            // also serves as the visited set.
            var cameFrom = new Dictionary<Vector2Int, Vector2Int>();
            var queue = new Queue<Vector2Int>();
            // Every distinct tree next to a field of the first glade starts the search; Distinct
            // stops a tree touching two glade fields from being queued twice.
            foreach (var tree in MB.StateService.World.glades[0].fields.SelectMany(f => Sides.Select(s => f + s)).Where(IsTree).Distinct())
            {
                // A start tree maps to itself, which marks where a path begins when it is walked
                // back.
                cameFrom[tree] = tree;
                queue.Enqueue(tree);
            }
            // The loop ends only on reaching a tree next to a glade; if the queue empties first,
            // Dequeue throws InvalidOperationException.
            while (true)
            {
                var tree = queue.Dequeue();
                // Breadth-first order makes the first tree that touches a glade the end of a path
                // with the fewest trees.
                if (Sides.Any(s => MB.GladesService.IsGlade(tree + s)))
                {
                    var trees = new List<Vector2Int> { tree };
                    // The path is walked back until a start tree is reached and each predecessor
                    // is put first: for A→B→C the list goes [C], [B, C], [A, B, C], so trees[0] is
                    // next to the first glade.
                    while (cameFrom[trees[0]] != trees[0])
                        trees.Insert(0, cameFrom[trees[0]]);
                    return trees;
                }
                // Trees already in cameFrom are skipped, so each tree is queued at most once.
                foreach (var next in Sides.Select(s => tree + s).Where(f => IsTree(f) && !cameFrom.ContainsKey(f)))
                {
                    cameFrom[next] = tree;
                    queue.Enqueue(next);
                }
            }
        }

        [Fact]
        public void AWoodcutterGivenWorkOnTheCampsPanelCutsTheMarkedTreesUpToAGladeAndBringsTheWoodUntilReleased()
        {
            using var game = TestGame.InANewSettlement();
            // Presumably the host key for the fastest game speed, which shortens the long waits
            // below.
            game.Play("key GameSpeed4");
            var trees = TreesToAGlade();
            // The glade that ends the path is the one beside the last tree.
            var glade = Sides.Select(s => MB.GladesService.GetGlade(trees.Last() + s)).First(g => g != null);
            var camp = BuildFromMenu(game, "WoodcuttersCamp", trees[0]);
            game.Play("wait 10");
            // Trees are grouped by their resource model, because each kind has its own Harvest
            // tool: the tool is clicked first (Prepend), then each tree of that kind.
            foreach (var kind in trees.GroupBy(t => MB.ResourcesService.GetNaturalResource(t).Model.Name))
                game.Play(kind.Select(t => $"click {At(t)}").Prepend($"click Harvest/{kind.Key}/button").ToArray());
            // Cancel ends the marking mode, and the onlyMarked toggle on the camp's panel makes
            // its worker cut only the marked trees.
            game.Play("key Cancel", $"click {At(camp)}", "click Panels/Camp/content/onlyMarked/button");
            AssignWorker(game, camp, "Camp");
            // Single also checks that exactly one villager holds the Woodcutter profession after
            // the assignment.
            var woodcutter = MB.VillagersService.Villagers.Values.Single(v => v.Profession == "Woodcutter");

            // Ten seconds per tree plus ten more: three trees give "wait 40".
            game.Play($"wait {10 * (trees.Count + 1)}");
            Assert.All(trees, t => Assert.False(MB.ResourcesService.HasNaturalResource(t)));
            Assert.True(glade.wasDiscovered);
            // Single throws unless exactly one relic stands on the map, and the next line checks
            // that it lies in the uncovered glade.
            var relic = MB.BuildingsService.Relics.Values.Single();
            Assert.Contains(relic.Field, glade.fields);

            var wood = MB.StorageService.Main.GetAmount("Wood");
            // The delivery button on the camp's storage panel sends the cut wood to the main
            // storage; one Wood is expected per tree.
            game.Play($"click {At(camp)}", "click Panels/Camp/content/storagePanel/deliveryButton", "wait 10");
            Assert.Equal(wood + trees.Count, MB.StorageService.Main.GetAmount("Wood"));
            // A right-click on the worker slot releases the worker, who goes back to the default
            // profession.
            game.Play($"click {At(camp)}", "rclick Panels/Camp/content/workersPanel/slots/button");
            Assert.Equal(MB.Settings.DefaultProfession.Name, woodcutter.Profession);

            game.Play($"click {At(relic.Field)}");
            Assert.Contains($"Panels/Relic/content/nameText: {relic.BuildingModel.displayName.Text}", game.Screen());
        }

        [Fact]
        public void DeathsAndLeavingTakeVillagersOutOfTheSettlementAndTheirWork()
        {
            using var game = TestGame.InANewSettlement();
            // The count is taken before the losses so the two departures below can be checked
            // against it.
            var count = MB.VillagersService.VillagerCount;
            var hut = Build<GathererHut>("ForagersHut");
            AssignWorker(game, hut.Field, "GathererHut");
            var worker = MB.VillagersService.GetVillager(hut.Workers[0]);
            game.Play("wait 1");

            HostilityRuntimeTools.AddHostility(100); // the villagers bear hostility's resolve effect as they go
            // One villager dies while working, and a whole race present (the last one) is made to
            // leave.
            worker.Die(VillagerLossType.Death, "Command");
            VillagerRuntimeTools.ForceToLeave(RacesPresent().Last());
            game.Play("wait 2");

            // Both the service's count and the saved actor state must drop by exactly two.
            Assert.Equal(count - 2, MB.VillagersService.VillagerCount);
            Assert.Equal(count - 2, MB.StateService.Actors.villagers.Count);
            // A worker slot holding 0 is empty: the dead forager's slot is freed.
            Assert.Equal(0, hut.Workers[0]);
            Assert.Equal(0, MB.VillagersService.GetProfessionCount("Forager"));
        }

        [Fact]
        public void VillagersAreSavedWithTheirWorkAndResolveAndRestoredOnTheNextStart()
        {
            using var game = TestGame.InANewSettlement();
            var hut = Build<GathererHut>("ForagersHut");
            AssignWorker(game, hut.Field, "GathererHut");
            var worker = MB.VillagersService.GetVillager(hut.Workers[0]);
            // Two Hunger effects on the worker's race give its resolve a value that can be
            // compared after loading.
            ResolveRuntimeTools.AddRaceResolveEffect("Hunger", worker.Race);
            ResolveRuntimeTools.AddRaceResolveEffect("Hunger", worker.Race);
            game.Play("wait 1");
            // Id, count and resolve impact are captured before quitting, because the villager
            // objects are rebuilt on the next start.
            var (id, count, resolve) = (worker.Id, MB.VillagersService.VillagerCount, worker.GetResolveImpact());

            // Quitting from the menu saves the settlement; after the restart, Continue goes
            // straight back into it.
            game.Play("click Menu/button", "click Quit/button");
            game.Restart();
            game.Play("click Continue/button");
            game.Host.Settle();

            Assert.Equal(count, MB.VillagersService.VillagerCount);
            Assert.Equal("Forager", MB.VillagersService.GetVillager(id).Profession);
            Assert.Equal(resolve, MB.VillagersService.GetVillager(id).GetResolveImpact());
        }

        // the new game's first save keeps its villagers where they stand, by the hearth
        [Fact]
        public void TheVillagersOfANewGameStartAtTheHearthAfterARestart()
        {
            using var game = TestGame.InANewSettlement();

            // Quitting right after embarking leaves only the new game's first save to load.
            game.Play("quit");
            game.Restart();
            game.Play("click Continue/button");

            // Each villager's grid position must lie within 4 fields of the hearth.
            Assert.All(MB.VillagersService.Villagers.Values, v => Assert.InRange(((Vector2)v.Position.ToGrid() - Hearth).magnitude, 0f, 4f));
        }

        [Fact]
        public void AShelterAndATavernBuiltFromTheMenuHouseVillagersAndServeTheirLeisureWhileItsInnkeeperWorks()
        {
            using var game = TestGame.InANewSettlement();
            var shelter = BuildFromMenu(game, "Shelter", Hearth);
            var tavern = BuildFromMenu(game, "Tavern", Hearth);
            var flatbread = MB.StorageService.Main.GetAmount("Flatbread");
            // Thirty seconds of game time, enough for the two menu buildings to be finished before
            // the innkeeper is assigned.
            Wait(game, 30);
            // The tavern's panel is the generic Institution panel; a worker there switches on the
            // institution's effect.
            AssignWorker(game, tavern, "Institution");
            Assert.Contains("SwiftBuilders", MB.StateService.BuildingsEffects.activeInstitutionsEffects);
            Wait(game, 110);

            var villagers = MB.VillagersService.Villagers.Values.ToList();
            // Single also checks that only one house, the shelter, exists; its places are all
            // taken, as the next line shows.
            var places = MB.BuildingsService.Houses.Values.Single().GetHousingPlaces();
            Assert.Equal(places, villagers.Count(v => v.HaveHouse()));
            // Each villager has the effect matching their housing: Shelter if housed, Homeless if
            // not.
            Assert.All(villagers, v => Assert.Contains(v.HaveHouse() ? "Shelter" : "Homeless", v.state.resolveEffects.Keys));
            Assert.All(villagers, v => Assert.Contains("Flatbread", v.state.resolveEffects.Keys));
            // Each villager has eaten exactly one Flatbread in the 140 seconds since the amount
            // was read.
            Assert.Equal(flatbread - villagers.Count, MB.StorageService.Main.GetAmount("Flatbread"));
            // Only races whose model has a Leisure need are expected to get the Leisure effect.
            Assert.All(villagers.Where(v => v.raceModel.HasNeed("Leisure")), v => Assert.Contains("Leisure", v.state.resolveEffects.Keys));

            game.Play($"click {At(shelter)}");
            Assert.Contains($"Residents: {places}/{places}", game.Screen());

            // Releasing the innkeeper with a right-click switches the institution's effects off
            // again.
            game.Play($"click {At(tavern)}", "rclick Panels/Institution/content/workersPanel/slots/button");
            Assert.Empty(MB.StateService.BuildingsEffects.activeInstitutionsEffects);
        }

        [Fact]
        public void AFoodForbiddenInTheConsumptionPopupIsNotEatenAndLowersTheRacesResolve()
        {
            // The ConsumptionControlActivation reward is consumed so that the Consumption button
            // works.
            using var game = InANewSettlement("ConsumptionControlActivation");
            var races = RacesPresent();

            // The first needs toggle of the first race slot forbids Flatbread for races[0], as the
            // first assertion confirms.
            game.Play("click Consumption/button", "click Consumption/content/racesSlots/needsToggles/toggle", "key Cancel");
            Wait(game, 140);

            Assert.False(MB.NeedsService.IsPermited(races[0], "Flatbread"));
            // The forbidding race gets FlatbreadUnfair instead of Flatbread, while races[1] still
            // eats and keeps the Flatbread effect.
            Assert.Contains("FlatbreadUnfair", AVillagerOf(races[0]).state.resolveEffects.Keys);
            Assert.DoesNotContain("Flatbread", AVillagerOf(races[0]).state.resolveEffects.Keys);
            Assert.Contains("Flatbread", AVillagerOf(races[1]).state.resolveEffects.Keys);
            Assert.True(MB.ResolveService.GetTargetResolveFor(races[0]) < MB.ResolveService.GetTargetResolveFor(races[1]));
        }

        [Fact]
        public void FavoringARaceInTheResolvePopupRaisesItsResolveLowersTheOthersAndThenCoolsDown()
        {
            using var game = TestGame.InANewSettlement();
            var races = RacesPresent();
            game.Play("click Resolve/button");
            Wait(game, 21);
            // Target resolve of each race before favoring, used as the baseline for the changes
            // below.
            var before = races.Select(MB.ResolveService.GetTargetResolveFor).ToArray();

            game.Play("click Resolve/content/slots/favoringButton/button");
            Assert.True(MB.ResolveService.IsFavored(races[0]));
            // Favoring adds 5 to the favored race's target resolve and takes 2 from the other
            // race.
            Assert.Equal(before[0] + 5, MB.ResolveService.GetTargetResolveFor(races[0]));
            Assert.Equal(before[1] - 2, MB.ResolveService.GetTargetResolveFor(races[1]));

            // A second click ends the favoring, and the button then stays not interactable for a
            // cooldown.
            game.Play("click Resolve/content/slots/favoringButton/button");
            Assert.False(MB.ResolveService.IsAnyFavored());
            Assert.Contains("Popups/Resolve/content/slots/favoringButton/button", NotInteractable(game));
        }

        [Fact]
        public void ARaceAboveItsThresholdBringsReputationAndOneAtTheMinimumLeaves()
        {
            using var game = TestGame.InANewSettlement();
            var races = RacesPresent();
            var count = MB.VillagersService.GetRaceAmount(races[1]);
            // With no reputation gained yet, races[0] needs a resolve of 15 to bring reputation.
            Assert.Equal(15, MB.ResolveService.GetMinResolveForReputation(races[0]));

            // +30 resolve lifts races[0] above its threshold, and three Hunger effects push
            // races[1] down toward its minimum.
            ResolveRuntimeTools.ChangeResolve(races[0], 30);
            for (int i = 0; i < 3; i++)
                ResolveRuntimeTools.AddRaceResolveEffect("Hunger", races[1]);
            Wait(game, 5);
            Assert.True(MB.StateService.Actors.racesReputationGains[races[0]] > 0);

            // Setting the gain to 2.5 shows that the threshold grows with the reputation already
            // gained: 15 becomes 17.
            MB.StateService.Actors.racesReputationGains[races[0]] = 2.5f;
            Assert.Equal(17, MB.ResolveService.GetMinResolveForReputation(races[0]));

            Wait(game, 90);
            // After 90 more seconds at low resolve, races[1] has fewer villagers than at the
            // start.
            Assert.True(MB.VillagersService.GetRaceAmount(races[1]) < count);
        }

        [Fact]
        public void NewcomersArriveOnTheirTimeAndTheGroupPickedJoinsTheSettlement()
        {
            using var game = TestGame.InANewSettlement();
            var count = MB.VillagersService.VillagerCount;
            // Travel is set close to complete, so the newcomers arrive within the next six
            // seconds.
            MB.StateService.Newcomers.travelProgress = 0.99f;
            Wait(game, 6);

            Assert.True(MB.NewcomersService.AreNewcomersWaitning());
            var group = MB.NewcomersService.GetCurrentNewcomers()[0];
            // The expected storage amount of each good is its current amount plus what the group
            // brings.
            var goods = group.goods.ToDictionary(g => g.name, g => MB.StorageService.Main.GetAmount(g.name) + g.amount);
            game.Play("click Newcomers/button");
            Assert.Contains("Popups/Newcomers/content/slots/racesText", game.Screen());

            game.Play("click Newcomers/content/slots/pickButton");
            // The villager count grows by the sum of the group's per-race counts.
            Assert.Equal(count + group.races.Values.Sum(), MB.VillagersService.VillagerCount);
            Assert.All(goods, g => Assert.Equal(g.Value, MB.StorageService.Main.GetAmount(g.Key)));
            // Once a group is picked, the HUD's newcomers button is no longer interactable.
            Assert.Contains("GameController/hud/Newcomers/button", NotInteractable(game));
        }
    }
}
