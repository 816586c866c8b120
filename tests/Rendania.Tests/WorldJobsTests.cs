/*
 * Plays the world map and the meta game (saving and loading, map generation, embarking, capital
 * upgrades, cycle end, factions and influence, world events, experience, custom games and daily
 * challenges) through TestGame commands, then checks the MB services, the active scene, the screen
 * text and the JSON files in game.DataFolder. OnTheWorldMap skips the tutorial, consumes the given
 * meta rewards and continues to the world map. The save tests quit or restart the TestGame and
 * then read the files back with Saved, so they check what was written to disk as well as what is
 * held in memory. Find locates scene objects by a suffix of their full hierarchy path, and
 * PlayableField picks the pickable field nearest the centre.
 */
using System;
using System.IO;
using System.Linq;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Tools.Runtime;
using Rendania.WorldMap;
using Rendania.WorldMap.Controllers.Generator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    /// The world map's jobs, played through the program as the player starts it.
    public class WorldJobsTests
    {
        /// The program started on a profile whose tutorial games are over (and that has the given meta rewards), on the world map.
        static TestGame OnTheWorldMap(params string[] metaRewards)
        {
            // The same start as a settlement's, stopping at the world map: without SkipTutorial,
            // Continue would lead into the intro instead.
            var game = new TestGame();
            MB.TutorialService.SkipTutorial();
            foreach (var reward in metaRewards)
                MB.Settings.GetMetaReward(reward).Consume();
            game.Play("click Continue/button");
            return game;
        }

        /// <summary>
        /// The host's name for a world field's object, with all three cubic coordinates, e.g.
        /// "Field 1,-1,0".
        /// </summary>
        static string Name(Vector3Int field) => $"Field {field.x},{field.y},{field.z}";

        /// <summary>
        /// Ordering by cubic distance before taking the first pickable field makes the choice
        /// repeatable; First throws if none can be picked.
        /// </summary>
        static Vector3Int PlayableField()
            => MB.WorldMapService.FieldsMap.Keys.OrderBy(f => f.CubicDistanceToCenter()).First(f => MB.WorldMapService.CanBePicked(f, null));

        /// <summary>
        /// Reads the JSON file from the data folder, so an assertion on it tests the save on disk
        /// rather than the live state.
        /// </summary>
        static T Saved<T>(TestGame game, string file) => JsonIO.GetFromFile<T>(Path.Combine(game.DataFolder, file));

        /// <summary>
        /// Builds the full "root/child/…" path by recursing up through the parents.
        /// </summary>
        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>
        /// The first transform, in FindObjectsOfType order, whose path ends with the given text;
        /// First throws if none matches.
        /// </summary>
        static GameObject Find(string path)
            => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => PathOf(t).EndsWith(path)).gameObject;

        static void GiveStormglass(int amount) => MB.MetaEconomyService.Add(new MetaCurrency("Stormglass", amount));

        [Fact]
        public void AnExperimentalBuildWelcomesThePlayerOnTheWorldMap()
        {
            using var game = new TestGame();
            // The flag is set before Continue, so the world map opens with the experimental
            // landing popup.
            MB.Build.isExperimental = true;
            MB.TutorialService.SkipTutorial();

            game.Play("click Continue/button");
            Assert.Contains("Popups/ExperimentalLanding/content/confirmButton", game.Screen());
            game.Play("click ExperimentalLanding/content/confirmButton");

            Assert.DoesNotContain("ExperimentalLanding", game.Screen());
        }

        [Fact]
        public void TheWorldIsSavedOnLeavingAndLoadedOnTheNextStart()
        {
            using var game = OnTheWorldMap();
            var town = PlayableField();
            // The name is changed in memory only; the quit below must save it.
            MB.WorldStateService.GetField(town).name = "Brightwater";

            game.Play("click Menu/button", "click Quit/button");
            game.Restart();

            // The name is checked in the file on disk first, then in the state loaded on restart.
            Assert.Equal("Brightwater", Saved<WorldState>(game, WorldStateService.WorldMapSaveFileName).fields[town].name);
            Assert.Equal("Brightwater", MB.WorldStateService.GetField(town).name);
        }

        [Fact]
        public void AnOlderWorldSaveIsBackedUpAndLosesTheFactionsTheGameNoLongerHas()
        {
            using var game = OnTheWorldMap();
            // The world save is edited on disk: its version is set to "0.9" and it gains a faction
            // model named "Vanished".
            var path = Path.Combine(game.DataFolder, WorldStateService.WorldMapSaveFileName);
            var state = JsonIO.GetFromFile<WorldState>(path);
            state.version = "0.9";
            state.factions.Add("Vanished", new FactionState { model = "Vanished" });
            JsonIO.SaveToFile(state, path);

            // The restart loads the edited file, which must be backed up and stripped of the
            // unknown faction.
            game.Restart();

            Assert.DoesNotContain("Vanished", MB.WorldStateService.Factions.Keys);
            Assert.True(File.Exists(Path.Combine(game.DataFolder, "WorldSave_Backup.save")));
        }

        [Fact]
        public void TheWorldMapShowsTheFieldsAroundTheCapitalAsTheSeedGeneratedThem()
        {
            using var game = OnTheWorldMap();

            Assert.Equal(MainController.WorldMapScene, SceneManager.GetActiveScene().name);
            // A tutorial-finished profile's world uses the initial seed from the tutorials config.
            Assert.Equal(MB.Settings.tutorialsConfig.initialWorldMapSeed, MB.WorldStateService.WorldState.seed);
            Assert.Equal(127, MB.WorldMapService.FieldsMap.Count);
            // The field at the cubic origin is the capital city.
            Assert.True(MB.WorldMapService.FieldsMap[Vector3Int.zero].IsCity());
            Assert.Contains(Name(PlayableField()), game.Screen());
            // The fog has one mask child for each revealed field.
            Assert.Equal(MB.WorldMapService.FieldsMap.Keys.Count(f => MB.WorldMapService.IsRevealed(f)), Find("Fog/maskGenerator/masksParent").transform.childCount);
        }

        /// <summary>
        /// No Continue is needed: the generator is run directly from the generation model in the
        /// settings.
        /// </summary>
        [Fact]
        public void TheSameSeedGeneratesTheSameMapAndAnotherSeedAnotherOne()
        {
            using var game = new TestGame();
            var model = MB.Settings.worldConfig.generationModel;
            // A map's layout is the biome, modifier and world event of each field, ordered by x
            // and then y, so two maps compare as strings.
            string Layout(int seed) => string.Join(";", new WorldGenerator(model, seed).GenerateNewMap().Values
                .OrderBy(f => f.field.x).ThenBy(f => f.field.y).Select(f => $"{f.biome}{f.modifier}{f.worldEvent}"));

            Assert.Equal(Layout(7), Layout(7));
            Assert.NotEqual(Layout(7), Layout(8));
            // The capital at the origin always gets the configured capital biome, whatever the
            // seed.
            Assert.Equal(MB.Settings.worldConfig.capitalBiome.Name, new WorldGenerator(model, 7).GenerateNewMap()[Vector3Int.zero].biome);
        }

        [Fact]
        public void PointingAtAFieldShowsItsTooltipAndThePathFromTheNearestTown()
        {
            using var game = OnTheWorldMap();
            var field = PlayableField();

            // The field's object is hovered directly, and the short wait lets the tooltip and the
            // path appear.
            UIInput.Hover(Find(Name(field)));
            game.Play("wait 0.2");

            Assert.Contains("Tooltips/Field/nameText: " + MB.WorldMapService.GetField(field).Biome.displayName.Text, game.Screen());
            Assert.True(Find("WorldMap/Path/end").activeSelf);
            // The path's end marker sits at the hovered field's world position.
            Assert.Equal(field.CubicToWorld(), Find("WorldMap/Path/end").transform.localPosition);
        }

        [Fact]
        public void EmbarkingSavesTheNewGamesConditionsAndLoadsTheGame()
        {
            using var game = OnTheWorldMap();
            var field = PlayableField();
            // The first caravan is read before embarking, so its villagers can be compared with
            // the game's conditions.
            var caravan = MB.MetaStateService.EmbarkBonuses.caravans[0];

            game.Play("click " + Name(field));
            Assert.Contains("Embark/toShow/difficultyPicker/nameText: Settler", game.Screen());
            // The first caravan is chosen, the town is named, and the pick screen is confirmed; a
            // popup about the points left follows.
            game.Play("click caravans/slots/button", "type cityNameInput Brightwater", "click pickScreen/confirmButton");
            Assert.Contains("DecisionPopup/content/titleText: Points left", game.Screen());
            game.Play("click DecisionPopup/content/confirmButton");

            // Embarking writes the new game's conditions: field, biome, difficulty and the
            // caravan's villagers.
            var conditions = MB.MetaStateService.GameConditions;
            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(MB.GameSaveService.IsNewGame());
            Assert.Equal(field, conditions.worldField);
            Assert.Equal(MB.WorldStateService.GetField(field).biome, conditions.biome);
            Assert.Equal("Settler", conditions.difficulty);
            Assert.Equal(caravan.villagers, conditions.initialVillagers);
            Assert.Equal("Brightwater", MB.WorldStateService.GetField(field).name);
        }

        [Fact]
        public void AtLevelTwoTheEmbarkScreenOffersKilnBesideBakerySortedByTheirCategories()
        {
            using var game = OnTheWorldMap();
            // Level 2 is set before the embark screen opens, so its offers are built for that
            // level.
            MetaRuntimeTools.SetLevel(2);

            game.Play("click " + Name(PlayableField()));

            Assert.Contains("Embark/toShow/difficultyPicker/nameText: Settler", game.Screen());
            // The options are sorted by name, so the comparison does not depend on the order in
            // which they are offered.
            Assert.Equal(new[] { "Bakery", "Kiln" }, MB.MetaStateService.EmbarkBonuses.buildingsOptions.Select(b => b.name).OrderBy(n => n));
        }

        [Fact]
        public void AtLevelOneTheEmbarkPointsBuyTheOfferedGoodsAndEffects()
        {
            using var game = OnTheWorldMap();

            game.Play("click " + Name(PlayableField()));
            // The pick screen starts with 2 points to spend.
            Assert.Contains("Embark/toShow/pickScreen/costCounter: 2", game.Screen());
            // Buying the first goods offer takes its cost off the points: the counter then shows 2
            // minus that cost.
            game.Play("click goodsOfferSlots/button");

            var bonuses = MB.MetaStateService.EmbarkBonuses;
            Assert.Equal("Flatbread", bonuses.goodsPicked.Single().name);
            Assert.Equal("SwiftBuilders", bonuses.effectsOptions.Single().name);
            Assert.Contains($"Embark/toShow/pickScreen/costCounter: {2 - bonuses.goodsPicked[0].cost}", game.Screen());
        }

        [Fact]
        public void TheEmbarkScreenOffersTheCaravansOfTheEmbarkBonuses()
        {
            using var game = OnTheWorldMap();
            var caravans = MB.MetaStateService.EmbarkBonuses.caravans;

            game.Play("click " + Name(PlayableField()));

            var screen = game.Screen();
            // One caravan slot is shown per configured initial caravan; the first slot keeps its
            // name and the second is named "slots(Clone)".
            Assert.Equal(MB.Settings.embarkConfig.initialCaravans, caravans.Count);
            Assert.Contains($"caravans/slots/goodsSlots/counter: {caravans[0].embarkGoods[0].amount}", screen);
            Assert.Contains($"caravans/slots(Clone)/goodsSlots/counter: {caravans[1].embarkGoods[0].amount}", screen);
        }

        [Fact]
        public void BuyingAnUpgradeInTheCitadelPaysItsPriceAndGrantsItsReward()
        {
            using var game = OnTheWorldMap();
            // 25 Stormglass, more than the first Library upgrade costs.
            GiveStormglass(25);

            // The wait lets the transition to the capital finish before the Library is clicked.
            game.Play("click HUD/Citadel/button", "wait 2", "click Library");
            Assert.Contains("Popups/CapitalUpgrade/content/preview/nameText: Envoys", game.Screen());
            game.Play("click preview/buyButton");

            // 5 is left of 25, so the upgrade cost 20.
            Assert.Equal(5, MB.MetaEconomyService.GetAmount(MB.Settings.GetMetaCurrency("Stormglass")));
            Assert.Contains("Envoys", MB.MetaStateService.Capital.unlockedUpgrades);
            Assert.True(MB.MetaPerksService.AreFactionsEnabled());
            // The purchase is already in the meta save file, not only in memory.
            Assert.Contains("Envoys", Saved<MetaState>(game, MetaStateService.MetaSaveFileName).capitalState.unlockedUpgrades);
            // After the purchase, the preview moves on to the structure's next upgrade.
            Assert.Contains("Popups/CapitalUpgrade/content/preview/nameText: Archives", game.Screen());
        }

        [Fact]
        public void AnUpgradeWaitsForThePreviousOneOfItsStructureForItsLevelAndForItsPrice()
        {
            using var game = OnTheWorldMap();
            var capital = MB.WorldServices.CapitalService;
            var library = MB.Settings.capitalStructures.First(s => s.Name == "Library");
            // The first and second upgrades of the Library, in the order the settings list them.
            var (archives, charts) = (library.upgrades[0], library.upgrades[1]);

            // One short of the first upgrade's price, it cannot be bought; with one more
            // Stormglass, it can.
            GiveStormglass(archives.price[0].amount - 1);
            Assert.False(capital.CanBeBought(library, archives));
            GiveStormglass(1);
            Assert.True(capital.CanBeBought(library, archives));
            // The second upgrade is not reached until the first has been bought.
            Assert.False(capital.IsReached(library, charts));

            // Buying spends the whole price, which is exactly what was given, leaving 0.
            capital.Buy(archives);
            Assert.Equal(0, MB.MetaEconomyService.GetAmount(MB.Settings.GetMetaCurrency("Stormglass")));
            Assert.True(capital.IsReached(library, charts));
            // One level below the second upgrade's required level makes it unreached again.
            MB.MetaStateService.Level.level = charts.requiredLevel - 1;
            Assert.False(capital.IsReached(library, charts));
        }

        [Fact]
        public void EndingTheCycleRegeneratesTheMapResetsTheCalendarAndPaysTheCyclesRewards()
        {
            using var game = OnTheWorldMap();
            var seed = MB.WorldStateService.WorldState.seed;
            // 12 Stormglass earned in the current cycle, which the cycle's end pays out.
            MB.MetaStateService.Economy.currentCycleMetaCurrencies["Stormglass"] = 12;
            // Finish lets the calendar's finish button end the cycle; without it, the button only
            // shows a "too early" tooltip.
            WorldMapRuntimeTools.Finish();

            game.Play("click Calendar/finishButton");
            Assert.Contains("Popups/CycleEnd/content/desc: The storm is coming", game.Screen());
            // The wait covers the regeneration of the map after the popup is confirmed.
            game.Play("click CycleEnd/content/confirmButton", "wait 15");

            var world = MB.WorldStateService.WorldState;
            Assert.Equal(1, world.finishedCycles);
            Assert.Equal(MB.Settings.worldConfig.yearsBetweenStorms, world.yearsToStorm);
            Assert.NotEqual(seed, world.seed);
            Assert.Equal(18, MB.MetaEconomyService.GetAmount(MB.Settings.GetMetaCurrency("Stormglass"))); // x1.5: one faction outdone
            Assert.Empty(MB.MetaStateService.Economy.currentCycleMetaCurrencies);
            // The regenerated world keeps a single city.
            Assert.Single(world.cities);
            // Each field with a world event has one WorldEvent controller in the scene.
            Assert.Equal(MB.WorldStateService.Fields.Values.Count(f => f.worldEvent.IsNotNone()),
                UnityEngine.Object.FindObjectsOfType<Rendania.WorldMap.Controllers.WorldEvent>().Length);
        }

        [Fact]
        public void TheCyclesRewardsGrowWithTheFactionsThePlayerOutdid()
        {
            using var game = OnTheWorldMap();
            var influences = MB.WorldServices.InfluencesService;
            // A base of 10 Stormglass for the cycle, paid with a multiplier that depends on the
            // factions outdone.
            MB.MetaStateService.Economy.currentCycleMetaCurrencies["Stormglass"] = 10;
            MB.WorldStateService.WorldState.finishedCycles = 1;
            // Sets a state's CityScore influence; the assignment's value is returned only so the
            // local function has an expression body.
            int Influence(InfluenceState state, int amount) => state.influencesAmounts[InfluenceSource.CityScore] = amount;
            var states = MB.WorldStateService.Influences;
            // The player's influence is 30 throughout.
            Influence(influences.GetPlayersInfluence(), 30);

            // With factions at 40 and 50, none is outdone and the reward is 10; with Rootfolk at
            // 20, one is outdone and it is 15; with Ironwardens also at 30, a tie with the player,
            // it is 20.
            Influence(states.First(i => i.faction == "Ironwardens"), 40);
            Influence(states.First(i => i.faction == "Rootfolk"), 50);
            Assert.Equal(10, influences.CalculatePlayerRewards().Single().amount);
            Influence(states.First(i => i.faction == "Rootfolk"), 20);
            Assert.Equal(15, influences.CalculatePlayerRewards().Single().amount);
            Influence(states.First(i => i.faction == "Ironwardens"), 30);
            Assert.Equal(20, influences.CalculatePlayerRewards().Single().amount);
        }

        [Fact]
        public void UnlockedFactionsAimAtTownsAndShowTheirInfluence()
        {
            using var game = OnTheWorldMap();
            // 20 Stormglass buys the Library's first upgrade, whose factions are then enabled.
            GiveStormglass(20);

            // The capital is closed after the purchase, and the wait lets the world map show the
            // factions.
            game.Play("click HUD/Citadel/button", "wait 2", "click Library", "click preview/buyButton",
                "click CapitalUpgrade/content/closeButton", "click capitalParent/HUD/closeButton", "wait 2");

            var ironwardens = MB.WorldStateService.Factions["Ironwardens"];
            var screen = game.Screen();
            // A target field other than the origin shows that the faction aims at a town and not
            // at the capital.
            Assert.NotEqual(Vector3Int.zero, ironwardens.targetField);
            Assert.Contains("Influence/slots(Clone)/label: Ironwardens", screen);
            // The marker counter shows the years left until the faction's target year.
            Assert.Contains($"Controllers/markers/counter: {ironwardens.targetYear - MB.WorldStateService.WorldState.year}", screen);
            // Only Ironwardens is unlocked; Rootfolk is absent.
            Assert.DoesNotContain("Rootfolk", MB.WorldStateService.Factions.Keys);
        }

        [Fact]
        public void ANewTownGivesInfluenceForItsScoreItsFreeNeighboursAndItsDistance()
        {
            using var game = OnTheWorldMap();
            // Factions are unlocked directly, so influence is counted without buying the upgrade.
            MB.MetaPerksService.UnlockFactions();
            // The playable field's cubic coordinates doubled give a field farther out in the same
            // direction.
            var field = MB.WorldMapService.GetField(PlayableField() * 2);
            // Free neighbours are counted before the city is set, because the new city may take
            // fields around it.
            var free = field.AdjacentFields.Count(f => !f.State.taken);

            // The 25 passed here comes back as the player's CityScore influence below.
            field.SetAsCity(10, 25, null);

            var player = MB.WorldServices.InfluencesService.GetPlayersInfluence();
            Assert.Equal(25, player.influencesAmounts[InfluenceSource.CityScore]);
            // Each free neighbour gives 10 influence, and each step of distance to the centre
            // gives 10 more.
            Assert.Equal(free * 10, player.influencesAmounts[InfluenceSource.FieldTaken]);
            Assert.Equal(field.CubicPos.CubicDistanceToCenter() * 10, player.influencesAmounts[InfluenceSource.FarthestTown]);
        }

        [Fact]
        public void ClickingAWorldEventInReachGrantsItsRewards()
        {
            using var game = OnTheWorldMap();
            // The first field with a world event the player can reach.
            var field = MB.WorldStateService.Fields.Values.First(f => f.worldEvent.IsNotNone() && MB.WorldMapService.CanReachEvent(f.field, null)).field;

            game.Play("click " + Name(field));
            Assert.Contains("Tooltips/FieldText/headerText: Abandoned Cache", game.Screen());
            // The wait lets the event resolve after its tooltip is shown.
            game.Play("wait 2");

            Assert.Null(MB.WorldStateService.GetField(field).worldEvent);
            // The event's reward is queued to be granted, not applied at once.
            Assert.Contains("EventExp", MB.MetaStateService.Rewards.rewardsToGrant);
        }

        [Fact]
        public void TheRewardsWaitingAreGrantedWhenTheWorldMapOpensAgain()
        {
            using var game = OnTheWorldMap();
            // The reward is only marked, so it waits in rewardsToGrant until the world map opens
            // again.
            MB.Settings.GetMetaReward("EventExp").MarkForConsumption();

            game.Play("click HUD/Menu/button", "click Quit/button");
            game.Restart();
            game.Play("click Continue/button", "click HUD/Citadel/button", "wait 2");

            // One EventExp grants 25 experience toward a level target of 100.
            Assert.Contains("Transition/capitalParent/HUD/expText: Experience: 25/100", game.Screen());
            Assert.Empty(MB.MetaStateService.Rewards.rewardsToGrant);
        }

        [Fact]
        public void ExperienceThatFillsALevelReachesTheNextAndGrantsItsRewards()
        {
            using var game = OnTheWorldMap();
            // Five EventExp rewards give 125 experience: level 1 takes 100 of it, leaving 25
            // toward level 2's target of 250.
            for (var i = 0; i < 5; i++)
                MB.Settings.GetMetaReward("EventExp").MarkForConsumption();

            // Quitting to the menu and continuing opens the world map again without a restart,
            // which grants the queued rewards.
            game.Play("click HUD/Menu/button", "click Quit/button", "click Continue/button");

            var level = MB.MetaStateService.Level;
            Assert.Equal((2, 25, 250), (level.level, level.exp, level.targetExp));
            // Reaching level 2 unlocks the Kiln and adds it to the embark building options.
            Assert.Contains("Kiln", MB.MetaStateService.Content.buildings);
            Assert.Contains(MB.MetaStateService.EmbarkBonuses.buildingsOptions, b => b.name == "Kiln");
        }

        [Fact]
        public void TheCalendarKeepsTheStormAwayUntilItsYearAndTheWorldHasItsMusic()
        {
            using var game = OnTheWorldMap();

            // Before the storm year, the finish button only shows a tooltip and does not open the
            // cycle-end popup.
            game.Play("click Calendar/finishButton");

            Assert.Contains("Tooltips/Simple/descText: Too early: the storm is years away.", game.Screen());
            Assert.DoesNotContain("Popups/CycleEnd/content", game.Screen());
            Assert.Equal(MB.Settings.worldConfig.yearsBetweenStorms, MB.WorldCalendarService.YearsToStorm);
            // The world map plays WorldMusic, and opening the capital switches to the capital's
            // music.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip?.name == "WorldMusic");
            game.Play("click HUD/Citadel/button");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip?.name == "CapitalMusicLevels1");
        }

        [Fact]
        public void TheCurrenciesBarShowsTheMetaCurrenciesHad()
        {
            using var game = OnTheWorldMap();

            GiveStormglass(42);
            // The short wait lets the currencies bar refresh.
            game.Play("wait 0.5");

            Assert.Contains("HUD/Currencies/slots/counter/text: 42", game.Screen());
            Assert.Contains("HUD/Currencies/slots/nameText: Stormglass", game.Screen());
        }

        [Fact]
        public void ACustomGameStartsOnThePlayersTermsAndKeepsItsLayout()
        {
            // The UnlockCustomGame reward makes the Custom Game button usable.
            using var game = OnTheWorldMap("UnlockCustomGame");

            game.Play("click CustomGame/button", "type seedPanel/input 4242", "choose biomeDropdown 1", "click racesPanel/slots/toggle/button",
                "click modifiersSlots/toggle/button");
            // the effects are picked with random off, and the biome's static storm is not among them
            Assert.DoesNotContain("pickButton", game.Screen());
            // Random picking is turned off so that the manual pick button appears; the picker must
            // not offer the biome's static storm.
            game.Play("click seasonalEffectsPanel/randomButton/button", "click manualContent/pickButton");
            Assert.DoesNotContain("nameText: The Storm", game.Screen());
            // The first seasonal effect is picked and confirmed, and the game is started.
            game.Play("click seasonalEffectsPickPopup/content/slots/button", "click seasonalEffectsPickPopup/content/confirmButton",
                "click CustomGame/content/startButton");

            var conditions = MB.MetaStateService.GameConditions;
            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(conditions.isCustomGame);
            Assert.Equal(4242, conditions.seed);
            // The dropdown's entry 1 is expected to be the Ashfen biome, and the first race toggle
            // Humans.
            Assert.Equal("Ashfen", conditions.biome);
            Assert.Equal("Humans", conditions.races[0]);
            Assert.Equal(new[] { "SwiftBuilders" }, conditions.lateEffects);
            Assert.Single(conditions.seasonalEffects);
            // The custom game's layout is stored with its seed and written to its own save file.
            Assert.Equal(4242, MB.MetaServices.CustomGamesService.State.layouts.Single().seed);
            Assert.True(File.Exists(Path.Combine(game.DataFolder, CustomGamesService.SaveFileName)));
        }

        [Fact]
        public void TheDailyChallengeStartsTodaysGame()
        {
            using var game = OnTheWorldMap("UnlockDailyChallenge");

            game.Play("click DailyChallenge/button");
            // The daily challenge offers a reward counter of 10.
            Assert.Contains("Popups/DailyChallenge/content/rewardsSlots/counter/text: 10", game.Screen());
            game.Play("click DailyChallenge/content/startButton");

            // A fresh generator yields the same daily challenge, so its biome and villagers must
            // match the started game's.
            var daily = new DailyChallengeGenerator().GenerateDaily();
            var conditions = MB.MetaStateService.GameConditions;
            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
            Assert.True(conditions.isDailyChallange);
            Assert.Equal(daily.biome, conditions.biome);
            Assert.Equal(daily.initialVillagers, conditions.initialVillagers);
        }

        /// <summary>
        /// Without the UnlockDailyChallenge reward, the button only shows a tooltip and opens no
        /// popup.
        /// </summary>
        [Fact]
        public void TheDailyChallengeStaysLockedUntilTheCapitalUnlocksIt()
        {
            using var game = OnTheWorldMap();

            game.Play("click DailyChallenge/button");

            Assert.Contains("Tooltips/Simple/descText: Unlock the daily challenge in the Capital.", game.Screen());
            Assert.DoesNotContain("Popups/DailyChallenge/content", game.Screen());
        }

        [Fact]
        public void TheDailyChallengesSeedComesFromTheDay()
        {
            using var game = new TestGame();
            // The day number is the whole days from UtcNow to Epoch (Epoch minus now, truncated
            // toward zero by the cast); the daily seed is System.Random(day)'s first Next().
            var day = (int)(MB.TimeService.Epoch - MB.TimeService.UtcNow).TotalDays;

            Assert.Equal(new System.Random(day).Next(), new DailyChallengeGenerator().GenerateDaily().seed);
        }

        [Fact]
        public void TheWorldMenuLeavesForTheMainMenuWithTheWorldSaved()
        {
            using var game = OnTheWorldMap();
            // The year is changed in memory, so the saved 3 proves that quitting wrote the world
            // save.
            MB.WorldStateService.WorldState.year = 3;

            game.Play("click HUD/Menu/button", "click Quit/button");

            Assert.Equal(MainController.MenuScene, SceneManager.GetActiveScene().name);
            Assert.Equal(3, Saved<WorldState>(game, WorldStateService.WorldMapSaveFileName).year);
        }

        [Fact]
        public void AFirstTimePlayerIsTakenThroughTheIntroToTheFirstTutorialGame()
        {
            // No SkipTutorial here: a new profile's Continue leads through the intro.
            using var game = new TestGame();

            game.Play("click Continue/button");

            var conditions = MB.MetaStateService.GameConditions;
            Assert.Equal(MainController.IntroScene, SceneManager.GetActiveScene().name);
            // The first tutorial game is set on the field named in the tutorials config, and its
            // town gets the tutorial name key.
            Assert.Equal(MB.Settings.tutorialsConfig.tutorial1Field, conditions.worldField);
            Assert.Equal("Tutorial_1_TownName", MB.WorldStateService.GetField(conditions.worldField).name);
            Assert.True(MB.MetaStateService.Tutorial.introCompleted);
            // After 35 seconds the intro ends and the game scene is loaded.
            game.Play("wait 35");
            Assert.Equal(MainController.GameScene, SceneManager.GetActiveScene().name);
        }
    }
}
