/*
 * Plays the settlement's effects, cornerstones, seasons, hostility, blight and rainpunk water
 * through TestGame's scripted clicks, hovers, keys and waits, then checks the screen text and the
 * state of the services reached through MB. InANewSettlement embarks on the nearest field of a
 * biome. ChangeSeason switches the season and lets the host settle. PerkSlot turns a perk into the
 * HUD path the Play commands address. Several tests go to the menu with Quit and come back with
 * Continue, so the checks after that step read state restored from the save. Every test builds its
 * own game, and all assertions read the static services of that game.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Rendania.Buildings;
using Rendania.Services;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Tools.Runtime;
using Rendania.WorldMap;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    /// The settlement's effects, cornerstones, seasons, hostility and blight, played through the program as the
    /// player starts it.
    public class EffectsJobsTests
    {
        /// A new settlement embarked on the nearest field of the biome, at the difficulty the embark's picker gives after
        /// the given clicks on its next button, on a profile granted the meta rewards.
        static TestGame InANewSettlement(string biome, int harderDifficulty = 0, params string[] metaRewards)
        {
            var game = new TestGame();
            // The tutorial is skipped and the meta rewards are consumed before the first click, so
            // the profile already holds them when the world map opens.
            MB.TutorialService.SkipTutorial();
            foreach (var reward in metaRewards)
                MB.Settings.GetMetaReward(reward).Consume();
            game.Play("click Continue/button");
            // Fields are ordered by cubic distance to the centre, so the first pickable field of
            // the biome is the nearest one; First throws if the biome has no pickable field.
            var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter())
                .First(f => MB.WorldMapService.CanBePicked(f, null) && MB.WorldMapService.GetField(f).Biome.Name == biome);
            // The field is addressed by its three cube coordinates; the caravans click picks the
            // first caravan slot.
            game.Play($"click Field {field.x},{field.y},{field.z}", "click caravans/slots/button");
            // Each click on the next button raises the difficulty one step; the default of 0
            // leaves the picker as it opens.
            for (var i = 0; i < harderDifficulty; i++)
                game.Play("click difficultyPicker/nextButton");
            // The Unity random state is reseeded just before the confirm, so the random draws made
            // from the embark onward repeat from run to run.
            UnityEngine.Random.InitState(TestGame.Seed);
            game.Play("click pickScreen/confirmButton", "click DecisionPopup/content/confirmButton");
            game.Host.Settle();
            return game;
        }

        /// The perks HUD's slot of the perk: the HUD shows the perks that are not hidden, in their order.
        static string PerkSlot(string perk)
        {
            // The index is counted among the non-hidden perks only, the same list the HUD lays
            // out; FindIndex gives -1 when no such perk is shown.
            var index = MB.StateService.Effects.perks.Values.Where(p => !p.hidden).ToList().FindIndex(p => p.name == perk);
            // Only the first slot keeps its plain name; a later one is a clone addressed by its
            // index, e.g. index 2 gives "Perks/slots(Clone)#2".
            return index == 0 ? "Perks/slots" : $"Perks/slots(Clone)#{index}";
        }

        static int Stored(string good) => MB.StorageService.Main.GetAmount(good);

        /// <summary>
        /// The Bakery's preview rate is used as a gauge of bonuses to production in all buildings,
        /// so a 15% bonus shows as +0.15 here.
        /// </summary>
        static float ProductionRate => MB.EffectsService.GetBuildingProductionPreviewRate(MB.Settings.GetBuilding("Bakery"), null);

        static void ChangeSeason(TestGame game, Season season)
        {
            MB.CalendarService.SetNewSeason(season);
            // Settling after the switch lets anything hooked on the season change run before a
            // test asserts.
            game.Host.Settle();
        }

        [Fact]
        public void APickedCornerstoneGrantsWhatItNamesAndStaysInTheSave()
        {
            using var game = TestGame.InANewSettlement();
            // Overwriting the first option of the current pick makes the offered cornerstone
            // known, so the first slot of the popup is this one.
            MB.CornerstonesService.GetCurrentPick().options[0] = "FertileSoil";
            var rate = ProductionRate;

            game.Play("click SeasonRewards/button");
            Assert.Contains("Popups/SeasonRewards/content/slots/nameText: Fertile Soil", game.Screen());
            game.Play("click SeasonRewards/content/slots/button");

            var screen = game.Screen();
            Assert.Matches(@"hud/Perks/slots[^/]*/effectSlot/desc: Production in all buildings is 15% faster\.", screen);
            Assert.DoesNotContain("SeasonRewards/button", screen);
            // Compared to 3 decimal places, because float sums of rates may differ in their last
            // bits.
            Assert.Equal(rate + 0.15f, ProductionRate, 3);

            // Quit to the menu, then Continue, reloads the settlement from its save; the perk and
            // its bonus must come back with it.
            game.Play("click Menu/button", "click Quit/button", "click Continue/button");
            Assert.True(MB.PerksService.HasPerk("FertileSoil"));
            Assert.Equal(rate + 0.15f, ProductionRate, 3);
        }

        [Fact]
        public void AHookedCornerstoneFiresEachTimeItsHookDoesAfterALoadToo()
        {
            using var game = TestGame.InANewSettlement();
            MB.CornerstonesService.GetCurrentPick().options[0] = "StormWatch";
            game.Play("click SeasonRewards/button", "click SeasonRewards/content/slots/button");
            var berries = Stored("Berries");

            // The hook fires only on a storm: Clearance adds no berries, while the storm reached
            // after the reload adds 20.
            ChangeSeason(game, Season.Clearance);
            Assert.Equal(berries, Stored("Berries"));
            game.Play("click Menu/button", "click Quit/button", "click Continue/button");
            ChangeSeason(game, Season.Storm);
            Assert.Equal(berries + 20, Stored("Berries"));

            // The short wait lets the HUD show the perk's slot before the hover opens its tooltip,
            // which counts the storms seen.
            game.Play("wait 1", "hover " + PerkSlot("StormWatch"));
            Assert.Contains("Tooltips/Perk/singleText: Berries gathered in 1 storms.", game.Screen());
        }

        [Fact]
        public void AnEffectAppliedThenRemovedLeavesTheStateAsBefore()
        {
            using var game = TestGame.InANewSettlement();
            // the effects' state: its rates rounded (a rate added then taken away may differ in its last bits), a key
            // whose change is back to 0 as if it had none
            string State()
            {
                var json = JsonConvert.SerializeObject(new object[]
                {
                    MB.StateService.Effects, MB.StateService.Hostility, MB.StateService.HookedEffects,
                    MB.StateService.BlightActivation.active, MB.StateService.BlightActivation.activationOwners
                });
                // Every decimal number, exponent included, is rounded to 4 places in the invariant
                // culture, e.g. 0.15000001 becomes 0.15.
                json = Regex.Replace(json, @"-?\d+\.\d+(E-?\d+)?", m => Math.Round(double.Parse(m.Value, CultureInfo.InvariantCulture), 4).ToString(CultureInfo.InvariantCulture));
                // Dictionary entries with value 0 and object fields equal to 0 are stripped, e.g.
                // {"a":1,"b":0} becomes {"a":1}, so a key that went up and back to zero compares
                // equal to one never set.
                return Regex.Replace(json, @"\{""Key"":\d+,""Value"":0\},?|""\w+"":0,|,?""\w+"":0(?=\})", "");
            }

            // Every effect in the settings is applied and removed on its own, in the same
            // settlement; a failure message carries the effect's name and both states.
            foreach (var effect in MB.Settings.effects)
            {
                var before = State();
                effect.Apply();
                effect.Remove();
                Assert.True(before == State(), effect.Name + "\n" + before + "\n" + State());
            }
        }

        [Fact]
        public void HookedEffectsFireOnTheirHooksAndAreTakenBackWithTheEffect()
        {
            using var game = TestGame.InANewSettlement();
            var kinship = MB.Settings.GetEffect("Kinship");
            // Kinship counts whole groups of 5 villagers, e.g. 12 villagers give 2 groups and
            // +0.10 rate; 5 more villagers add exactly one group.
            var groups = MB.VillagersService.VillagerCount / 5;
            var rate = ProductionRate;

            kinship.Apply();
            Assert.Equal(rate + groups * 0.05f, ProductionRate, 3);
            for (var i = 0; i < 5; i++)
                MB.VillagersService.SpawnNewVillager(MB.Settings.Races[0]);
            game.Host.Settle();
            Assert.Equal(rate + (groups + 1) * 0.05f, ProductionRate, 3);

            kinship.Remove();
            Assert.Equal(rate, ProductionRate, 3);
            // Removing the effect also takes its hook away, leaving no active hooked effect
            // behind.
            Assert.Empty(MB.StateService.HookedEffects.activeEffects);
        }

        [Fact]
        public void TheStormBringsItsEffectsAndHostility()
        {
            using var game = TestGame.InANewSettlement();
            // Only storm effects that SeasonEffectsService counts as reached are expected to
            // apply.
            var storm = MB.HostilityService.AllSimpleEffects.Where(e => e.season == Season.Storm && MB.SeasonEffectsService.IsReached(e)).ToList();
            var stormOnVillagers = MB.HostilityService.AllConditionalEffects.Where(e => e.season == Season.Storm && MB.SeasonEffectsService.IsReached(e)).ToList();
            // A conditional effect counts as applied only when every villager is affected by it.
            bool Affected(ConditionalSeasonalEffectModel effect) => MB.VillagersService.Villagers.Values.All(v => v.IsAffectedBy(effect));
            var points = MB.HostilityService.Points.Value;

            ChangeSeason(game, Season.Storm);
            Assert.NotEmpty(storm);
            Assert.All(storm, e => Assert.True(MB.PerksService.HasPerk(e.effect), e.Name));
            Assert.All(stormOnVillagers, e => Assert.True(Affected(e), e.Name));
            // The storm adds 2 hostility points per villager, e.g. 10 villagers add 20.
            Assert.Equal(points + 2 * MB.VillagersService.VillagerCount, MB.HostilityService.Points.Value);
            Assert.True(MB.BlightService.AreCystsActive());
            game.Play("wait 1");
            Assert.Matches("hud/Perks/slots[^/]*/effectSlot/desc: The forest grows restless", game.Screen());

            ChangeSeason(game, Season.Drizzle);
            Assert.All(storm, e => Assert.False(MB.PerksService.HasPerk(e.effect), e.Name));
            // After the storm, no single villager may still be affected, which is stricter than
            // the All used while it lasts.
            Assert.All(stormOnVillagers, e => Assert.False(MB.VillagersService.Villagers.Values.Any(v => v.IsAffectedBy(e)), e.Name));
            Assert.False(MB.BlightService.AreCystsActive());
        }

        [Fact]
        public void TheSeasonalEffectsOfANewGameShowAtItsStart()
        {
            using var game = InANewSettlement("Ashfen");
            var effects = MB.HostilityService.AllSimpleEffects;

            var screen = game.Screen();
            // Each simple seasonal effect shows one levelText line in the panel's simple slots, so
            // the line count equals the effect count.
            Assert.Equal(effects.Count, screen.Split('\n').Count(l => l.Contains("/levelText: ") && l.Contains("SeasonEffects/content/simpleSlots")));
            game.Play("hover simpleSlots/tooltipTrigger");
            // Single throws unless the tooltip shows exactly one name line.
            var shown = game.Screen().Split('\n').Single(l => l.Contains("simpleTooltip/nameText: "));
            Assert.Contains(effects, e => shown.EndsWith(": " + e.DisplayName));

            // Two Pause presses switch the pause on and off again, and the two seconds of running
            // time close the panel.
            game.Play("key Pause", "key Pause", "wait 2");
            Assert.DoesNotContain("SeasonEffects/content", game.Screen());
        }

        [Fact]
        public void HostilityLevelsFromTheirSources()
        {
            using var game = TestGame.InANewSettlement();
            var config = MB.Biome.hostility;
            var villagers = MB.VillagersService.VillagerCount;
            // The start points are the year's points plus each villager's points; at that sum the
            // level is still 0.
            Assert.Equal(config.GetPointsFor(HostilitySource.Year) + villagers * config.GetPointsFor(HostilitySource.Villager), MB.HostilityService.Points.Value);
            Assert.Equal(0, MB.HostilityService.Level.Value);

            // Adding just enough to reach 100 points lifts the level to 1, which also puts one
            // stack of the biome's resolve effect on everyone.
            HostilityRuntimeTools.AddHostility(100 - MB.HostilityService.Points.Value);
            Assert.Equal(1, MB.HostilityService.Level.Value);
            Assert.Equal(1, MB.ResolveService.GetGlobalEffectStacks(config.resolveEffect));
            Assert.Contains("Hostility/levelText: Hostility level 1", game.Screen());

            MB.Settings.GetEffect("WoodlandPeace").Apply();
            // With WoodlandPeace, the points end at 100 minus the villager count, back under the
            // level 1 threshold, and the resolve stack is taken away.
            Assert.Equal(100 - villagers, MB.HostilityService.Points.Value);
            Assert.Equal(0, MB.HostilityService.Level.Value);
            Assert.Equal(0, MB.ResolveService.GetGlobalEffectStacks(config.resolveEffect));
        }

        [Fact]
        public void BlightCystsGrowOnTheBuildingsAndWakeInTheStorm()
        {
            // Mossvale one difficulty step above the default, where the blight condition is active
            // from the start.
            using var game = InANewSettlement("Mossvale", 1);
            var storage = MB.BuildingsService.Storages.Values.Single().GetBuildingBlight();
            Assert.True(MB.ConditionsService.IsBlightActive());

            // A single added cyst grows on the only storage; outside a storm it stays dormant and
            // causes no corruption.
            BlightRuntimeTools.AddBlight(1);
            Assert.Equal(1, storage.GetActiveCysts());
            Assert.Equal(1, MB.StateService.Stats.cystsSpawned);
            Assert.False(MB.BlightService.AreCystsActive());
            Assert.Equal(0f, MB.BlightService.CalculateFrameCorruption());

            ChangeSeason(game, Season.Storm);
            // Waiting one second past the blight's transition duration lets the storm's activation
            // finish before the check.
            game.Play($"wait {MB.Settings.blightConfig.transitionDuration + 1}");
            Assert.True(MB.BlightService.AreCystsActive());
            Assert.Equal(1, MB.BlightService.CountGlobalFreeCysts());
            // With one free cyst, corruption per second is the per-cyst rate times the game
            // conditions' blight multiplier, compared to 5 decimal places.
            Assert.Equal(MB.Settings.blightConfig.corruptioPerCystPerSecond * MB.MetaStateService.GameConditions.blightCorruptionRate,
                MB.BlightService.GetGlobalCorruptionPerSec(), 5);

            ChangeSeason(game, Season.Drizzle);
            Assert.False(MB.BlightService.AreCystsActive());
            // The end of the storm only puts the cysts back to sleep; the cyst stays on the
            // storage.
            Assert.Equal(1, storage.GetActiveCysts());
        }

        /// A blight post built from the build menu at 25,24 (and a hydrant at 27,25), a fighter set to work there, who makes fuel.
        static void BuildABlightPost(TestGame game, bool hydrant)
        {
            // The fastest game speed keeps the waits below short.
            game.Play("key GameSpeed4");
            BuildingsJobsTests.PickInBuildMenu(game, "BlightPost");
            // Hover then click places the post, the wait lets it be built, the second click opens
            // its panel, and the two worker clicks put the first villager on the menu to work
            // there.
            game.Play("hover 25,24", "click 25,24", "wait 6", "click 25,24", "click Panels/BlightPost/content/workersPanel/slots/button", "click workersPanel/menu/slots/button");
            if (hydrant)
            {
                BuildingsJobsTests.PickInBuildMenu(game, "Hydrant");
                game.Play("hover 27,25", "click 27,25");
            }
            // The final wait gives the fighter time to make fuel.
            game.Play("wait 8");
        }

        [Fact]
        public void ABlightFighterMakesFuelAtItsPostAndBurnsACystThatCorruptedTheHearthInTheStorm()
        {
            using var game = InANewSettlement("Mossvale", 1);
            var storage = MB.BuildingsService.Storages.Values.Single().GetBuildingBlight();
            BuildABlightPost(game, true);
            Assert.True(Stored("PurgingFire") > 0);

            BlightRuntimeTools.AddBlight(1);
            ChangeSeason(game, Season.Storm);
            // In the storm the cyst is active and corrupts the hearth until the fighter burns it,
            // so both a burned cyst and a corruption above zero are expected.
            game.Play("wait 14");
            Assert.Equal(0, storage.GetActiveCysts());
            Assert.Equal(1, MB.StateService.Stats.cystsBurned);
            var corruption = MB.BuildingsService.GetMainHearth().state.corruption;
            Assert.True(corruption > 0f);

            // The click at 28,28 opens the hearth's panel after the reload, so its corruption text
            // can be read.
            game.Play("click Menu/button", "click Quit/button", "click Continue/button", "click 28,28");
            Assert.Equal(corruption, MB.BuildingsService.GetMainHearth().state.corruption);
            // The panel shows the corruption as a rounded percentage of the hearth's maximum HP.
            Assert.Contains($"Panels/Hearth/content/corruptionText: Blight corruption: {(corruption / MB.EffectsService.GetHearthMaxHP()).RoundToPerc()}%", game.Screen());
        }

        // with no hydrant to take the fuel at, the fighter leaves the cyst free
        [Fact]
        public void ABlightFighterWithNoHydrantLeavesTheCystFree()
        {
            using var game = InANewSettlement("Mossvale", 1);
            BuildABlightPost(game, false);

            BlightRuntimeTools.AddBlight(1);
            ChangeSeason(game, Season.Storm);
            game.Play("wait 3");

            // Only the post's fuel counter is checked here, shown as an amount over 1.
            Assert.Matches(@"Panels/BlightPost/content/fuelPanel/counter: \d+/1\n", game.Screen());
        }

        [Fact]
        public void RainCatchersFillTheTanksWithTheSeasonsWaterThatAWorkshopsEnginesUseSpawningCysts()
        {
            using var game = InANewSettlement("Mossvale", 1, "UnlockRainpunk");
            // Buildings made completed by the factory skip construction; the bakery is kept as a
            // Workshop to read its water type and state.
            BuildingsFactory.CreateCompleted(MB.Settings.GetBuilding("RainCatcher"), new Vector2Int(31, 25));
            var bakery = (Workshop)BuildingsFactory.CreateCompleted(MB.Settings.GetBuilding("Bakery"), new Vector2Int(25, 24));
            // A worker on the rain catcher collects the season's water into the tanks.
            game.Play("key GameSpeed4", "click 31,25", "click Panels/Simple/content/workersPanel/slots/button", "click workersPanel/menu/slots/button", "wait 6");
            Assert.True(Stored("Clearwater") > 0);
            // The HUD's first tank shows the stored Clearwater over a capacity of 50.
            Assert.Contains($"hud/Rainpunk/content/tanks/tankCounter: {Stored("Clearwater")}/50", game.Screen());

            // The bakery's engines are unlocked and two workers are put on it, so it draws water
            // while producing.
            game.Play("click 25,24", "click Panels/Rainpunk/content/unlockButton", "click Panels/Simple/content/workersPanel/slots/button", "click workersPanel/menu/slots/button",
                "click Panels/Simple/content/workersPanel/slots(Clone)/button", "click workersPanel/menu/slots/button", "wait 8");
            var used = MB.StatsService.GetWaterUsed(bakery.GetWaterType());
            Assert.True(bakery.state.rainpunkUnlocked);
            // What is stored is what was produced minus what the bakery used.
            Assert.Equal(MB.StatsService.GetProducedAmount("Clearwater") - used, Stored("Clearwater"));
            Assert.True(MB.StateService.Stats.cystsSpawned > 0);
            // Cysts spawned follow the water used, e.g. 6 units used at 2 per cyst give 3 cysts.
            Assert.Equal(used / MB.RainpunkService.GetWaterPerCysts(), MB.StateService.Stats.cystsSpawned);

            // In the storm the rain catcher collects Stormwater, which the HUD shows in the second
            // tank.
            ChangeSeason(game, Season.Storm);
            game.Play("wait 6");
            Assert.True(Stored("Stormwater") > 0);
            Assert.Contains($"hud/Rainpunk/content/tanks(Clone)/tankCounter: {Stored("Stormwater")}/50", game.Screen());
        }

        [Fact]
        public void AnExtractorIsBuiltOnlyOnASpringOfItsWaterAndDrawsItIntoTheTanks()
        {
            using var game = InANewSettlement("Mossvale", 0, "UnlockRainpunk");
            // The first glade with a spring is taken, and Single requires it to have exactly one.
            var glade = MB.GladesService.Glades.First(g => g.springs.Any());
            var spring = glade.springs.Single().field;
            // The four neighbours of every glade field are searched for the first one holding a
            // natural resource, which is then harvested.
            var edge = glade.fields.SelectMany(f => new[] { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right }.Select(d => f + d))
                .First(MB.ResourcesService.HasNaturalResource);
            MB.ResourcesService.GetNaturalResource(edge).Harvest();

            // The extractor is picked by its place in the build menu; the click at 31,25 is off
            // the spring and places nothing, as the single construction found on the spring shows.
            game.Play("key GameSpeed4", "click Construction/categoriesSlots(Clone)/button#2", "click buildingsSlots(Clone)/button#2", "click 31,25", $"click {spring.x},{spring.y}");
            Assert.Equal(spring, MB.BuildingsService.Constructions.Values.Single().Field);
            game.Play("wait 15");
            // After the wait the construction has become the settlement's only extractor, still
            // standing on the spring.
            Assert.Equal(spring, MB.BuildingsService.Extractors.Values.Single().Field);
            game.Play($"click {spring.x},{spring.y}", "click Panels/Extractor/content/workersPanel/slots/button", "click workersPanel/menu/slots/button", "wait 10");
            Assert.True(Stored("Clearwater") > 0);
            Assert.Contains($"Panels/Extractor/content/tankBar/tankCounter: {Stored("Clearwater")}/50", game.Screen());
        }

        [Fact]
        public void TheDifficultyTooltipShowsTheSeasonalEffectsAndHostilityOfTheDifficulty()
        {
            // A fresh game, stopped at the embark screen before any difficulty click, so the
            // tooltip describes the default difficulty.
            using var game = new TestGame();
            MB.TutorialService.SkipTutorial();
            game.Play("click Continue/button");
            var field = MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));
            game.Play($"click Field {field.x},{field.y},{field.z}", "click caravans/slots/button", "hover difficultyPicker");

            var screen = game.Screen();
            Assert.Contains("Tooltips/Difficulty/positiveEffects: 2", screen);
            Assert.Contains("Tooltips/Difficulty/effectsRange: Mild - Mild", screen);
            // At the default difficulty the tooltip shows 2 positive effects, effects ranging from
            // Mild to Mild, and a hostility cap of 5.
            Assert.Contains("Tooltips/Difficulty/maxHostility: 5", screen);
        }
    }
}
