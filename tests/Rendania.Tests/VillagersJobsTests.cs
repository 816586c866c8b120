using System.IO;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Tools.Runtime;
using Rendania.WorldMap;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's villagers: professions, needs, housing, resolve and newcomers (issue 14), played through the
    /// program as the player starts it.
    public class VillagersJobsTests
    {
        static void Run(TestGame game, params string[] lines)
        {
            foreach (var line in lines)
                game.Host.Execute(line);
        }

        /// Game time passes at the game's highest speed.
        static void Wait(TestGame game, float seconds)
        {
            MB.TimeScaleService.Change(3f, true);
            Run(game, $"wait {seconds / 3f}");
        }

        /// A new settlement on a profile that has the given meta rewards.
        static TestGame InANewSettlement(params string[] metaRewards)
        {
            var game = new TestGame();
            MB.TutorialService.SkipTutorial();
            foreach (var reward in metaRewards)
                MB.Settings.GetMetaReward(reward).Consume();
            Run(game, "click Continue/button");
            var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));
            Run(game, $"click Field {field.x},{field.y},{field.z}", "click caravans/slots/button", "click pickScreen/confirmButton", "click DecisionPopup/content/confirmButton");
            game.Host.Settle();
            return game;
        }

        /// A building of that model finished on the free fields nearest to the hearth (as a glade's buildings are).
        static T Build<T>(string model) where T : Building
        {
            var hearth = MB.BuildingsService.Hearths.Values.First().Field;
            var field = MB.MapService.Fields.objects.Select(f => f.Pos)
                .Where(f => new[] { f, f + Vector2Int.right, f + Vector2Int.up, f + Vector2Int.one }
                    .All(p => MB.MapService.InBounds(p) && MB.MapService.GetObjectOn(p) == null && !MB.GladesService.IsGlade(p)))
                .OrderBy(f => ((Vector2)f - hearth).sqrMagnitude)
                .First();
            return (T)BuildingsFactory.CreateCompleted(MB.Settings.GetBuilding(model), field);
        }

        /// The buttons on the screen that are not interactable.
        static string NotInteractable(TestGame game) => game.Screen().Split('\n').FirstOrDefault(l => l.StartsWith("-- not interactable:")) ?? "";

        static Villager AVillagerOf(string race) => MB.VillagersService.Races[race].First();

        static string[] RacesPresent() => MB.RacesService.ReaveledRaces.Select(r => r.Name).ToArray();

        // J45
        [Fact]
        public void AVillagerAssignedToAWorkplaceGoesToWorkThere()
        {
            using var game = TestGame.InANewSettlement();
            var hut = Build<GathererHut>("ForagersHut");
            var villager = MB.VillagersService.Villagers.Values.First();

            MB.VillagersService.SetProfession(villager, "Forager", hut, 0);
            Wait(game, 30);

            Assert.Equal("Forager", villager.Profession);
            Assert.Equal(villager.Id, hut.Workers[0]);
            Assert.True(hut.ProductionStorage.GetAmount("Berries") > 0 || villager.state.carriedGood.name == "Berries");

            MB.VillagersService.ReleaseFromProfession(villager);
            Run(game, "wait 1");

            Assert.Equal(MB.Settings.DefaultProfession.Name, villager.Profession);
            Assert.Equal(0, hut.Workers[0]);
        }

        [Fact]
        public void DeathsAndLeavingTakeVillagersOutOfTheSettlementAndTheirWork()
        {
            using var game = TestGame.InANewSettlement();
            var count = MB.VillagersService.VillagerCount;
            var hut = Build<GathererHut>("ForagersHut");
            var worker = MB.VillagersService.Villagers.Values.First();
            MB.VillagersService.SetProfession(worker, "Forager", hut, 0);
            Run(game, "wait 1");

            worker.Die(VillagerLossType.Death, "Command");
            VillagerRuntimeTools.ForceToLeave(RacesPresent().Last());
            Run(game, "wait 2");

            Assert.Equal(count - 2, MB.VillagersService.VillagerCount);
            Assert.Equal(count - 2, MB.StateService.Actors.villagers.Count);
            Assert.Equal(0, hut.Workers[0]);
            Assert.Equal(0, MB.VillagersService.GetProfessionCount("Forager"));
        }

        [Fact]
        public void VillagersAreSavedWithTheirWorkAndResolveAndRestoredOnTheNextStart()
        {
            using var game = TestGame.InANewSettlement();
            var hut = Build<GathererHut>("ForagersHut");
            var worker = MB.VillagersService.Villagers.Values.First();
            MB.VillagersService.SetProfession(worker, "Forager", hut, 0);
            ResolveRuntimeTools.AddRaceResolveEffect("Hunger", worker.Race);
            ResolveRuntimeTools.AddRaceResolveEffect("Hunger", worker.Race);
            Run(game, "wait 1");
            var (id, count, resolve) = (worker.Id, MB.VillagersService.VillagerCount, worker.GetResolveImpact());

            Run(game, "click Menu/button", "click Quit/button");
            game.Restart();
            Run(game, "click Continue/button");
            game.Host.Settle();

            Assert.Equal(count, MB.VillagersService.VillagerCount);
            Assert.Equal("Forager", MB.VillagersService.GetVillager(id).Profession);
            Assert.Equal(resolve, MB.VillagersService.GetVillager(id).GetResolveImpact());
        }

        // J46
        [Fact]
        public void AtTheirBreakVillagersEatVisitTheTavernAndTheShelterHousesAsManyAsItHasPlaces()
        {
            using var game = TestGame.InANewSettlement();
            var shelter = Build<House>("Shelter");
            Build<Institution>("Tavern");
            var flatbread = MB.StorageService.Main.GetAmount("Flatbread");
            Wait(game, 140);

            var villagers = MB.VillagersService.Villagers.Values.ToList();
            Assert.Equal(shelter.GetHousingPlaces(), shelter.state.residents.Count);
            Assert.All(villagers, v => Assert.Contains(v.HaveHouse() ? "Shelter" : "Homeless", v.state.resolveEffects.Keys));
            Assert.All(villagers, v => Assert.Contains("Flatbread", v.state.resolveEffects.Keys));
            Assert.Equal(flatbread - villagers.Count, MB.StorageService.Main.GetAmount("Flatbread"));
            Assert.All(villagers.Where(v => v.raceModel.HasNeed("Leisure")), v => Assert.Contains("Leisure", v.state.resolveEffects.Keys));

            Run(game, $"click {shelter.Field.x},{shelter.Field.y}");
            Assert.Contains($"Residents: {shelter.GetHousingPlaces()}/{shelter.GetHousingPlaces()}", game.Screen());
        }

        [Fact]
        public void AnInstitutionsEffectsWorkWhileItHasItsWorkers()
        {
            using var game = TestGame.InANewSettlement();
            var tavern = Build<Institution>("Tavern");
            var innkeeper = MB.VillagersService.Villagers.Values.First();

            MB.VillagersService.SetProfession(innkeeper, "Innkeeper", tavern, 0);
            Run(game, "wait 1");
            Assert.Contains("SwiftBuilders", MB.StateService.BuildingsEffects.activeInstitutionsEffects);

            MB.VillagersService.ReleaseFromProfession(innkeeper);
            Run(game, "wait 1");
            Assert.Empty(MB.StateService.BuildingsEffects.activeInstitutionsEffects);
        }

        [Fact]
        public void AFoodForbiddenInTheConsumptionPopupIsNotEatenAndLowersTheRacesResolve()
        {
            using var game = InANewSettlement("ConsumptionControlActivation");
            var races = RacesPresent();

            Run(game, "click Consumption/button", "click Consumption/content/racesSlots/needsToggles/toggle", "key Cancel");
            Wait(game, 140);

            Assert.False(MB.NeedsService.IsPermited(races[0], "Flatbread"));
            Assert.Contains("FlatbreadUnfair", AVillagerOf(races[0]).state.resolveEffects.Keys);
            Assert.DoesNotContain("Flatbread", AVillagerOf(races[0]).state.resolveEffects.Keys);
            Assert.Contains("Flatbread", AVillagerOf(races[1]).state.resolveEffects.Keys);
            Assert.True(MB.ResolveService.GetTargetResolveFor(races[0]) < MB.ResolveService.GetTargetResolveFor(races[1]));
        }

        // J47
        [Fact]
        public void FavoringARaceInTheResolvePopupRaisesItsResolveLowersTheOthersAndThenCoolsDown()
        {
            using var game = TestGame.InANewSettlement();
            var races = RacesPresent();
            Run(game, "click Resolve/button");
            Wait(game, 21);
            var before = races.Select(MB.ResolveService.GetTargetResolveFor).ToArray();

            Run(game, "click Resolve/content/slots/favoringButton/button");
            Assert.True(MB.ResolveService.IsFavored(races[0]));
            Assert.Equal(before[0] + 5, MB.ResolveService.GetTargetResolveFor(races[0]));
            Assert.Equal(before[1] - 2, MB.ResolveService.GetTargetResolveFor(races[1]));

            Run(game, "click Resolve/content/slots/favoringButton/button");
            Assert.False(MB.ResolveService.IsAnyFavored());
            Assert.Contains("Popups/Resolve/content/slots/favoringButton/button", NotInteractable(game));
        }

        [Fact]
        public void ARaceAboveItsThresholdBringsReputationAndOneAtTheMinimumLeaves()
        {
            using var game = TestGame.InANewSettlement();
            var races = RacesPresent();
            var count = MB.VillagersService.GetRaceAmount(races[1]);
            Assert.Equal(15, MB.ResolveService.GetMinResolveForReputation(races[0]));

            ResolveRuntimeTools.ChangeResolve(races[0], 30);
            for (int i = 0; i < 3; i++)
                ResolveRuntimeTools.AddRaceResolveEffect("Hunger", races[1]);
            Wait(game, 5);
            Assert.True(MB.StateService.Actors.racesReputationGains[races[0]] > 0);

            MB.StateService.Actors.racesReputationGains[races[0]] = 2.5f;
            Assert.Equal(17, MB.ResolveService.GetMinResolveForReputation(races[0]));

            Wait(game, 90);
            Assert.True(MB.VillagersService.GetRaceAmount(races[1]) < count);
        }

        // J48
        [Fact]
        public void NewcomersArriveOnTheirTimeAndTheGroupPickedJoinsTheSettlement()
        {
            using var game = TestGame.InANewSettlement();
            var count = MB.VillagersService.VillagerCount;
            MB.StateService.Newcomers.travelProgress = 0.99f;
            Wait(game, 6);

            Assert.True(MB.NewcomersService.AreNewcomersWaitning());
            var group = MB.NewcomersService.GetCurrentNewcomers()[0];
            var goods = group.goods.ToDictionary(g => g.name, g => MB.StorageService.Main.GetAmount(g.name) + g.amount);
            Run(game, "click Newcomers/button");
            Assert.Contains("Popups/Newcomers/content/slots/racesText", game.Screen());

            Run(game, "click Newcomers/content/slots/pickButton");
            Assert.Equal(count + group.races.Values.Sum(), MB.VillagersService.VillagerCount);
            Assert.All(goods, g => Assert.Equal(g.Value, MB.StorageService.Main.GetAmount(g.Key)));
            Assert.Contains("GameController/hud/Newcomers/button", NotInteractable(game));
        }
    }
}
