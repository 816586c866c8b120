/*
 * Drives trade, routes, orders, reputation rewards, goals and the game's end in a settlement from
 * TestGame.InANewSettlement. Some tests send player lines: clicks by UI path or field, sliders,
 * keys and waits. Others call services and runtime tools directly, then check stored amounts,
 * state and the text of Screen. Three small helpers read and add goods in storage and read a JSON
 * file from the test's data folder. BuildTradingPost places a finished post near the origin and
 * returns its field for a click, and CallTheTrader uses that field to bring the trader in. Paths
 * ending in "(Clone)" address the second and later copies of a slot, so some tests choose the path
 * from an item's index.
 */
using System.IO;
using System.Linq;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.Services;
using Rendania.Tools.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Rendania.Tests
{
    /// Trade, orders, reputation and the game's end, played through the program as the player starts it.
    public class TradeJobsTests
    {
        /// <summary>
        /// Gives the amount of a good as the storage service counts it; tests compare it before and
        /// after an action.
        /// </summary>
        static int Stored(string good) => MB.StorageService.GetAmount(good);

        /// <summary>
        /// Adds goods straight into the main storage to meet costs and order objectives.
        /// </summary>
        static void Store(string good, int amount) => MB.StorageService.Main.Store(new Good(good, amount));

        /// <summary>
        /// Reads a JSON file from this test's data folder, so asserts can check what was written to
        /// disk and not only the state in memory.
        /// </summary>
        static T Saved<T>(TestGame game, string file) => JsonIO.GetFromFile<T>(Path.Combine(game.DataFolder, file));

        /// A trading post built beside the hearth (the settlement's field of it, to click). The trader's indicator over it
        /// follows it with the scene's main camera (Camera.main, tagged by the buildings' part of the Game scene).
        static string BuildTradingPost()
        {
            GameController.Instance.MainCamera.gameObject.tag = "MainCamera";
            // The post goes four fields above the origin along y; for example, origin (40, 40)
            // gives 40,44.
            var field = MB.StateService.World.origin + new Vector2Int(0, 4);
            // CreateCompleted places a finished building, so no construction has to be played.
            BuildingsFactory.CreateCompleted(MB.Settings.GetBuilding("TradingPost"), field);
            // Returned as x,y, the form a click line takes for a field.
            return $"{field.x},{field.y}";
        }

        /// The next trader called to the trading post (its arrival forced for a little impatience) and arrived.
        static void CallTheTrader(TestGame game, string post)
            => game.Play("click " + post, "click noTraderPanel/forceButton", "click noTraderPanel/emptyCancelButton", "key Pause", "wait 13", "click " + post);

        [Fact]
        public void TheTraderTakesGoodsForItsGoodsAndAnAssaultTakesThemByForce()
        {
            using var game = TestGame.InANewSettlement();
            var post = BuildTradingPost();
            CallTheTrader(game, post);
            // The called trader is Tinker, and later asserts check for that name.
            Assert.Contains("Popups/Trader/content/tradeContent/nameText: Tinker", game.Screen());
            var wood = Stored("Wood");

            game.Play("click villagePanel/storageSlots/multiButton", "slide villagePanel/goodSlider/slider 20",
                "click traderPanel/storageSlots/multiButton", "slide traderPanel/goodSlider/slider 10", "click tradeContent/confirmButton");

            // Twenty Wood left storage and ten Clay came in; Clay is asserted at exactly 10, so
            // there was none before.
            Assert.Equal(wood - 20, Stored("Wood"));
            Assert.Equal(10, Stored("Clay"));
            // The trader's visit keeps its own stock, which shows 10 Clay after the trade.
            Assert.Equal(10, MB.StateService.Trade.visit.goods.Single(g => g.name == "Clay").amount);

            var villagers = MB.VillagersService.VillagerCount;
            game.Play("click tradeContent/assaultButton", "click TraderAssault/content/confirmButton");

            Assert.Contains("Popups/TraderAssaultResult/content/villagersKileldCounter: ", game.Screen());
            Assert.True(MB.VillagersService.VillagerCount < villagers);
            Assert.Contains("Popups/TraderAssaultResult/content/gainedGoodsSlots/counter: ", game.Screen());
            Assert.False(MB.TradeService.IsTraderInTheVillage());
            // The assault adds the trader's name to the assaulted list in the trade state.
            Assert.Contains("Tinker", MB.StateService.Trade.assaultedTraders);
        }

        [Fact]
        public void TheTraderSellsAWildcardForCoinsThatUnlocksAnyBlueprintStillAvailable()
        {
            using var game = TestGame.InANewSettlement();
            CallTheTrader(game, BuildTradingPost());
            Store("Coins", 30);

            // The trader's effect is bought, then the rest of the trade is cancelled, and the
            // effect's payment is kept.
            game.Play("click traderPanel/effectsSlots/button", "click tradeContent/cancelButton");
            // Of the 30 coins stored, the effect cost 10.
            Assert.Equal(20, Stored("Coins"));
            // The counter shows a star in place of a number for the wildcard pick.
            Assert.Contains("GameController/hud/ReputationReward/content/counter: *", game.Screen());
            game.Play("click ReputationReward/content/button");
            Assert.Contains("Popups/Wildcard/content/slots/nameText: Bakery", game.Screen());
            game.Play("click Wildcard/content/slots/button");

            Assert.True(MB.GameContentService.IsUnlocked(MB.Settings.GetBuilding("Bakery")));
            Assert.Equal(0, MB.EffectsService.GetWildcardPicksLeft());
            // the last blueprint to draw taken, the picks left are used up at once
            Assert.DoesNotContain("ReputationReward/content/counter", game.Screen());
        }

        [Fact]
        public void TheTraderBuysAtTheGoodsSellValueAndSellsAtTheirBuyValue()
        {
            using var game = TestGame.InANewSettlement();
            var village = new TradingOffer(new[] { new Good("Wood", 20) });
            var trader = new TradingOffer(new[] { new Good("Clay", 20) });

            // Selling 20 Wood is worth 20, or one for each unit; buying 10 Clay costs 15, or one
            // and a half for each unit.
            Assert.Equal(20f, MB.TradeService.GetValueInCurrency("Wood", 20));
            Assert.Equal(15f, MB.TradeService.GetBuyValueInCurrency("Clay", 10));

            village.goods["Wood"].offeredAmount = 15;
            trader.goods["Clay"].offeredAmount = 10;
            // At these rates, 15 Wood is worth 15 and 10 Clay costs 15, so the balanced trade
            // gives a ratio of 0.
            Assert.Equal(0f, MB.TradeService.GetTradeRatio(village, trader));
            village.goods["Wood"].offeredAmount = 20;
            // At 20 Wood against 15, the village gives more and the ratio turns positive.
            Assert.True(MB.TradeService.GetTradeRatio(village, trader) > 0);
            trader.goods["Clay"].offeredAmount = 14;
            // At 14 Clay the trader's side is worth 21 against 20, and the ratio turns negative.
            Assert.True(MB.TradeService.GetTradeRatio(village, trader) < 0);
        }

        [Fact]
        public void ARouteCarriesGoodsToATradeTownAndBringsBackItsPayment()
        {
            using var game = TestGame.InANewSettlement();
            Assert.True(MB.MetaPerksService.AreTradeRoutesEnabled());
            // A hundred of each good the Capital wants means any of its offers can be accepted.
            foreach (var good in MB.Settings.GetBiome("Capital").wantedGoods)
                Store(good.Name, 100);
            var town = MB.StateService.Trade.tradeTowns.First();
            var offer = town.offers.OrderBy(o => o.travelTime).First();
            // The first offer's slot is the template object and later ones are its clones, so the
            // path depends on the offer's index.
            var slot = town.offers.IndexOf(offer) == 0 ? "offersSlots" : "offersSlots(Clone)";
            var carried = Stored(offer.good.name);

            game.Play("click TradeRoutesButton/button");
            Assert.Contains("Popups/TradeRoutes/content/townsSlots/nameText: Capital", game.Screen());
            game.Play($"click TradeRoutes/content/townsSlots/{slot}/acceptButton", "click TradeRoutes/content/closeButton");
            var route = MB.StateService.Trade.routes.Single();
            // Accepting takes the offer's goods at once, and for Wood its fuel as well; for
            // example, 100 Wood with 30 offered and 5 fuel leaves 65.
            Assert.Equal(carried - offer.good.amount - (offer.good.name == "Wood" ? offer.fuel : 0), Stored(offer.good.name));

            // Waiting one second past the travel time lets the route arrive, and the key reopens
            // the popup for collecting.
            game.Play($"wait {route.travelTime + 1}", "key TradeRoutesPopup", "click TradeRoutes/content/routesSlots/collectButton");

            Assert.Empty(MB.StateService.Trade.routes);
            // No coins were stored before, so the coins equal the route's price.
            Assert.Equal(route.price.amount, Stored("Coins"));
            Assert.Equal(1, town.currentStandingOffers);
        }

        // the Capital's offers extended for coins, its Extend as the coins come in; an
        // offer's Accept as its goods come in
        [Fact]
        public void ATownsOffersAreExtendedForCoinsAndAnOffersAcceptFollowsTheGoodsInStorage()
        {
            using var game = TestGame.InANewSettlement();

            game.Play("click TradeRoutesButton/button");
            // With no coins, the screen reports the Extend button as not interactable.
            Assert.Matches("-- not interactable: .*extendButton", game.Screen());
            Store("Coins", 5);
            // A second of frames lets the popup see the coins before the click.
            game.Play("wait 1", "click TradeRoutes/content/townsSlots/extendButton");
            Assert.Equal(0, Stored("Coins"));
            // Extending spends all 5 coins and leaves the town with 3 offers.
            Assert.Equal(3, MB.StateService.Trade.tradeTowns.Single().offers.Count);
            Assert.Matches("-- not interactable: .*acceptButton", game.Screen());

            foreach (var good in MB.Settings.GetBiome("Capital").wantedGoods)
                Store(good.Name, 100);
            // After a second with 100 of each wanted good stored, no Accept button is reported as
            // not interactable.
            game.Play("wait 1");
            Assert.DoesNotMatch("-- not interactable: .*acceptButton", game.Screen());
        }

        [Fact]
        public void AnOrderPickedTrackedAndDeliveredTakesItsGoodsAndGrantsItsRewards()
        {
            using var game = TestGame.InANewSettlement();

            game.Play("key OrdersPopup", "click Orders/content/slots/toPick/button");
            Assert.Contains("Popups/OrderPick/content/slots(Clone)/nameText: ", game.Screen());
            // The slot path depends on where TimberStock stands among the picks: the first is the
            // template slot and any other is a clone.
            var timber = MB.OrdersService.Orders[0].picks.FindIndex(p => p.model == "TimberStock");
            game.Play($"click OrderPick/content/{(timber == 0 ? "slots" : "slots(Clone)")}/pickButton");
            Assert.Contains("Popups/Orders/content/slots/active/nameText: Timber for the Crown", game.Screen());
            Assert.Matches("-- not interactable: .*Popups/Orders/content/slots/active/completeButton", game.Screen());
            game.Play("click Orders/content/closeButton");
            // A picked order is tracked on the HUD; the toggle then untracks it, and its line
            // leaves the HUD.
            Assert.Contains("GameController/hud/Orders/slots/nameText: Timber for the Crown", game.Screen());
            game.Play("click OrdersButton/button", "click Orders/content/slots/active/trackToggle");
            Assert.DoesNotContain("GameController/hud/Orders/slots/nameText", game.Screen());

            var wood = Stored("Wood");
            // Thirty Wood is added on top of the stored amount; after completion the amount is
            // back where it was, so the order took 30.
            Store("Wood", 30);
            game.Play("wait 1", "click Orders/content/slots/active/completeButton");

            var order = MB.OrdersService.Orders[0];
            Assert.True(order.completed && !order.isFailed);
            Assert.Equal(wood, Stored("Wood"));
            // The order's rewards are 15 coins and 1 reputation.
            Assert.Equal(15, Stored("Coins"));
            Assert.Equal(1f, MB.ReputationService.Reputation.Value);
            Assert.Contains("Popups/Orders/content/slots/completed/nameText: Timber for the Crown", game.Screen());
        }

        [Fact]
        public void AnOrderOffersPicksOfItsTierAndDifficultyAndIsDoneWhenItsObjectiveIs()
        {
            using var game = TestGame.InANewSettlement();
            var order = MB.OrdersService.Orders[0];
            var picks = MB.OrdersService.GetPicksFor(order);

            // Sorted so the check does not depend on the order of the draw.
            Assert.Equal(new[] { "Provisions", "TimberStock" }, picks.Select(p => p.model).OrderBy(m => m));
            Assert.All(picks, p => Assert.Equal(0, p.setIndex));
            // A second call gives the same picks, so asking again does not redraw them.
            Assert.Equal(picks.Select(p => p.model), MB.OrdersService.GetPicksFor(order).Select(p => p.model));

            var timber = picks.Single(p => p.model == "TimberStock");
            MB.OrdersService.OrderPicked(order, timber);
            var model = MB.Settings.GetOrder("TimberStock");
            // The objective's amount follows the stored Wood.
            Assert.Equal(Stored("Wood"), order.objectives[0].amount);
            Assert.False(MB.OrdersService.CanComplete(order, model));
            // Tops storage up to exactly 30; for example, with 12 stored it adds 18.
            Store("Wood", 30 - Stored("Wood"));
            Assert.True(MB.OrdersService.CanComplete(order, model));
            // One Wood below 30 and the order can no longer be completed.
            MB.StorageService.Main.Remove(new Good("Wood", 1));
            Assert.False(MB.OrdersService.CanComplete(order, model));
        }

        [Fact]
        public void ReputationToTheGoalWinsAndTheWinIsRecordedOnTheWorldMap()
        {
            using var game = TestGame.InANewSettlement();
            var field = MB.MetaStateService.GameConditions.worldField;
            var level = MB.MetaStateService.Level.level;

            GameplayRuntimeTools.WinGame();
            // A second of frames after the forced win lets the result popup open.
            game.Play("wait 1");
            Assert.Contains("Popups/GameResult/content/headerText: Victory", game.Screen());
            Assert.Contains("Popups/GameResult/content/Score/scoreSlots/label: Victory", game.Screen());
            // The result popup stops time.
            Assert.Equal(0f, Time.timeScale);
            game.Play("click GameResult/content/menuButton");

            Assert.Equal(MainController.WorldMapScene, SceneManager.GetActiveScene().name);
            // The won field now holds a city in the world state.
            Assert.True(MB.WorldStateService.Cities.ContainsKey(field));
            Assert.Equal(1, MB.MetaStateService.Stats.gamesWon);
            Assert.False(MB.MetaStateService.Gameplay.hasActiveGame);
            Assert.Equal(level + 1, MB.MetaStateService.Level.level); // 12 reputation x 10 experience: the first level's 100 and 20 more
            Assert.Equal(20, MB.MetaStateService.Level.exp);
            // The win is recorded in the meta save on disk as well as in memory.
            Assert.Equal(1, Saved<MetaState>(game, MetaStateService.MetaSaveFileName).stats.gamesWon);
        }

        [Fact]
        public void ImpatienceToItsLimitLosesOnceTheGracePeriodIsOverAndTheLossIsRecorded()
        {
            using var game = TestGame.InANewSettlement();
            var field = MB.MetaStateService.GameConditions.worldField;

            // Twelve points of penalty take impatience to its limit, and the following second of
            // frames ends the game as a defeat.
            ReputationRuntimeTools.AddReputationPenalty(12);
            game.Play("wait 1");
            Assert.Contains("Popups/GameResult/content/headerText: Defeat", game.Screen());
            Assert.True(MB.StateService.GameObjectives.hasLost);
            game.Play("click GameResult/content/menuButton");

            Assert.Equal(MainController.WorldMapScene, SceneManager.GetActiveScene().name);
            // A lost settlement leaves no city on its field.
            Assert.False(MB.WorldStateService.Cities.ContainsKey(field));
            Assert.Equal(1, MB.MetaStateService.Stats.gamesLost);
            Assert.Equal(0, MB.MetaStateService.Stats.gamesWon);
            Assert.Equal(MB.Settings.GetBiome("Mossvale").expForLooseWithoutPoints, MB.MetaStateService.Level.exp);
        }

        [Fact]
        public void AReputationPickUnlocksABlueprintAndOnceThePerkIsGrantedThePicksOptionsAreRerolledForGoods()
        {
            using var game = TestGame.InANewSettlement();
            // Adding Kiln to the meta content gives the draws a second blueprint.
            MB.MetaStateService.Content.buildings.Add("Kiln");
            Assert.Contains("GameController/hud/ReputationReward/content/counter: 3", game.Screen());

            game.Play("click ReputationReward/content/button");
            Assert.Contains("Popups/ReputationRewards/content/slots/nameText: ", game.Screen());
            // No reroll button is shown before the perk is granted.
            Assert.DoesNotContain("rerollButton", game.Screen());
            var option = MB.ReputationRewardsService.GetCurrentPicks()[0].building;
            game.Play("click ReputationRewards/content/slots/button");

            Assert.True(MB.GameContentService.IsUnlocked(MB.Settings.GetBuilding(option)));
            // Taking one pick leaves 2 to collect.
            Assert.Equal(2, MB.ReputationRewardsService.RewardsToCollect.Value);
            game.Play("click ReputationRewards/content/closeButton");

            MetaRuntimeTools.GrantMetaReward("UnlockBlueprintsReroll");
            var wood = Stored("Wood");
            game.Play("click ReputationReward/content/button", "click ReputationRewards/content/rerollButton");

            // The first reroll costs 5 Wood, and the popup shows 15 as the next price.
            Assert.Equal(wood - 5, Stored("Wood"));
            Assert.Contains("Popups/ReputationRewards/content/rerollPrice/counter: 15", game.Screen());
            // With only Kiln and Bakery to draw, the reroll offers the one not taken.
            Assert.Contains("Popups/ReputationRewards/content/slots/nameText: " + (option == "Kiln" ? "Bakery" : "Kiln"), game.Screen());
        }

        // once no blueprint is left to draw, the picks left are used up
        [Fact]
        public void OnceNoBlueprintIsLeftToDrawThePicksLeftAreUsedUp()
        {
            using var game = TestGame.InANewSettlement();

            // Kiln is not added to the meta content here, so taking one pick leaves no blueprint
            // to draw.
            game.Play("click ReputationReward/content/button", "click ReputationRewards/content/slots/button");

            var screen = game.Screen();
            Assert.DoesNotContain("ReputationReward/content/counter", screen);
            Assert.DoesNotContain("Popups/ReputationRewards", screen);
        }

        [Fact]
        public void APickDrawsTheBlueprintsOfItsReputationRangeThatAreStillToBeUnlocked()
        {
            using var game = TestGame.InANewSettlement();
            // A fresh state keeps this draw apart from the game's own rewards state.
            var state = new ReputationRewardsState();
            // Draws from the first difficulty's blueprints, with a filter that rejects Bakery.
            var generator = new ReputationRewardsGenerator(MB.Settings.GetBiome("Mossvale").difficulty.difficultiesData[0].blueprints, state,
                b => b.Name != "Bakery");

            var pick = generator.CreatePick(1, false, 3, 3);

            Assert.Equal(new[] { "Kiln" }, pick.options.Select(o => o.building));
            // The draw records its set and reputation range in the state.
            Assert.Equal("BlueprintsWorkshops", state.currentSet);
            Assert.Equal(new Vector2Int(3, 3), state.currentRange);
            Assert.True(MB.ReputationRewardsService.HasRewardFor(7));
            Assert.False(MB.ReputationRewardsService.HasRewardFor(5));
        }

        [Fact]
        public void AGoalReachedInAGameShowsOnceOnItsResultAndIsClaimedInTheCapital()
        {
            using var game = TestGame.InANewSettlement();
            game.Play("click hud/Menu/button", "click GameMenu/content/goalsButton");
            // The goal needs 10 and starts at 0.
            Assert.Contains("Popups/Goals/content/goalsSlots/progressText: 0/10", game.Screen());
            game.Play("click Goals/content/closeButton", "click GameMenu/content/closeButton");
            // Closing the goals popup and the game menu brings time back to normal speed.
            Assert.Equal(1f, Time.timeScale);

            // Ten resolve reputation meets the goal's 10 before the win.
            ReputationRuntimeTools.AddResolveReputation(10);
            GameplayRuntimeTools.WinGame();
            game.Play("wait 1");
            var goal = MB.MetaStateService.Goals.goals.Single(g => g.model == "ResolvedVictory");
            Assert.True(goal.completed);
            Assert.Contains("Popups/GameResult/content/progressionPanel/goalsSlots/amountText: Resolved Victory", game.Screen());
            // Once shown on the result, the goal no longer counts as unshown.
            Assert.Empty(MB.GameServices.GameGoalsService.GetUnshownCompletedGoals());

            // Goes from the result to the world map and into the capital, then opens its goals
            // popup after two seconds.
            game.Play("click GameResult/content/menuButton", "click HUD/Citadel/button", "wait 2", "click capitalParent/HUD/Goals/button");
            Assert.Contains("Popups/Goals/content/goalsSlots/progressText: Completed", game.Screen());
            var experience = MB.MetaStateService.Rewards.expToGrant;
            game.Play("click Goals/content/goalsSlots/claimButton");

            Assert.True(goal.rewarded);
            // Claiming adds 50 to the experience waiting to be granted.
            Assert.Equal(experience + 50, MB.MetaStateService.Rewards.expToGrant);
            Assert.DoesNotContain("goalsSlots/claimButton", game.Screen());
        }

        // the dev console's commands of trade, orders, reputation and goals
        [Fact]
        public void TheDevToolsListAndCallTradersAndOrdersAndCompleteTheGoals()
        {
            using var game = TestGame.InANewSettlement();
            BuildTradingPost();

            Assert.Contains("Tinker", TraderRuntimeTools.ListTraders());
            Assert.Contains("TimberStock", OrdersRuntimeTools.ListOrders());
            // Arrival and departure are forced at once, without waiting.
            TraderRuntimeTools.ForceTraderArrival("Tinker");
            Assert.True(MB.TradeService.IsTraderInTheVillage());
            TraderRuntimeTools.ForceTraderDeparture();
            Assert.False(MB.TradeService.IsTraderInTheVillage());
            // The tool's city score matches the score service's.
            Assert.Equal(MB.ProgressScoreService.GetScore(), TraderRuntimeTools.GetCityScore());

            GoalsRuntimeTools.UnlockAll();
            Assert.All(MB.MetaStateService.Goals.goals, g => Assert.True(g.completed && g.rewarded));
            GameplayRuntimeTools.LooseGame();
            Assert.True(MB.StateService.GameObjectives.hasLost);
        }
    }
}
