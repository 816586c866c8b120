using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Goals;
using Rendania.Model.State;
using Rendania.Services;
using UniRx;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    /// The app and meta services' main rules, on the started program.
    public class ServicesTests
    {
        /// <summary>
        /// App and Meta read the running controllers' instances, so they can be used only after a
        /// TestGame has booted the program.
        /// </summary>
        static IServices App => MainController.Instance.AppServices;
        static IMetaServices Meta => MetaController.Instance.MetaServices;

        [Fact]
        public void APlayerSettingIsKeptAcrossARestart()
        {
            using var game = new TestGame();
            App.ClientPrefsService.CameraEdgeScrolling.Value = false;
            App.ClientPrefsService.MasterVolume.Value = 0.25f;
            // The settings are saved before the restart, which reads them back from the test's
            // data folder.
            App.ClientPrefsService.Save();

            game.Restart();

            Assert.False(App.ClientPrefsService.CameraEdgeScrolling.Value);
            Assert.Equal(0.25f, App.ClientPrefsService.MasterVolume.Value);
        }

        [Fact]
        public void AGameSaveIsStoredAndLoadedBackUntilTheGameInProgressIsLeft()
        {
            using var game = new TestGame();
            var saves = Meta.GameSaveService;
            Assert.True(saves.IsNewGame());

            TestGame.Run(saves.SaveState(new GameState { stats = { discoveredGlades = 7 } }));
            // Marking a game as active and asking for it to be loaded, together with the stored
            // save, makes IsNewGame false below.
            Meta.MetaStateService.Gameplay.hasActiveGame = true;
            saves.RequestLoading();

            Assert.True(saves.IsSaveStored());
            Assert.False(saves.IsNewGame());
            Assert.Equal(7, TestGame.Run(saves.LoadState()).stats.discoveredGlades);
            // Skipping the tutorial leaves the game in progress, so IsNewGame turns true again.
            Meta.TutorialService.SkipTutorial();
            Assert.True(saves.IsNewGame());
        }

        [Fact]
        public void APerkAddsItsBonusToTheBaseAmount()
        {
            using var game = new TestGame();
            var baseCaravans = MB.Settings.embarkConfig.initialCaravans;
            Assert.Equal(baseCaravans, Meta.MetaPerksService.GetCaravansAmount());

            Meta.MetaStateService.Perks.bonusCaravans = 1;

            Assert.Equal(baseCaravans + 1, Meta.MetaPerksService.GetCaravansAmount());
        }

        [Fact]
        public void AGoalIsCompletedOnceAndItsRewardGrantedOnce()
        {
            using var game = new TestGame();
            var model = (WinGamesWithResolveGoalModel)MB.Settings.goals.Single();
            var state = Meta.MetaStateService.Goals.goals.Single(g => g.model == model.Name);
            var completed = 0;
            Meta.GoalsService.OnGoalCompleted.Subscribe(_ => completed++);

            // A win with only 4 resolve reputation leaves the goal open.
            model.ReputationGained(state, new ReputationChange { source = ReputationChangeSource.Resolve, amount = 4 });
            model.GameFinished(state, hasWon: true);
            Assert.False(state.completed);

            model.ReputationGained(state, new ReputationChange { source = ReputationChangeSource.Resolve, amount = model.amount });
            model.GameFinished(state, hasWon: true);
            // MarkAsCompleted once and RewardGoal twice: the event must fire once and the 50
            // experience be added once.
            Meta.GoalsService.MarkAsCompleted(state);
            Meta.GoalsService.RewardGoal(state, model);
            Meta.GoalsService.RewardGoal(state, model);

            Assert.True(state.completed);
            Assert.Equal(1, completed);
            Assert.Equal(50, Meta.MetaStateService.Rewards.expToGrant);
        }
    }
}
