/*
 * During loading this service runs three checks in a fixed order: pending capital upgrade refunds,
 * a world save whose support code differs from the configured one, and an active game save whose
 * support code differs. For each check that triggers, it publishes a fresh completion source on
 * the matching reactive property and awaits it, so loading stays paused until other code completes
 * that source. It then applies the resolution and sets the property back to null. The resolutions
 * are paying out the refunds, deleting the world save file, or deleting the game save and then
 * granting rewards, resetting goals and saving meta state.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Model.State;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public class SavesSupportService : MetaService, ISavesSupportService
    {
        private SavesSupportState State => Serviceable.MetaStateService.SavesSupport;
        private SavesSupportConfig Config => Serviceable.Settings.savesSupportConfig;

        public ReactiveProperty<UniTaskCompletionSource> MetaResolveTask { get; } = new ReactiveProperty<UniTaskCompletionSource>();
        /// <summary>
        /// Null while nothing is pending; a non-null value means loading is blocked until its
        /// source is completed (for example with TrySetResult).
        /// </summary>
        public ReactiveProperty<UniTaskCompletionSource> CapitalResolveTask { get; } = new ReactiveProperty<UniTaskCompletionSource>();
        public ReactiveProperty<UniTaskCompletionSource> WorldResolveTask { get; } = new ReactiveProperty<UniTaskCompletionSource>();
        public ReactiveProperty<UniTaskCompletionSource> GameResolveTask { get; } = new ReactiveProperty<UniTaskCompletionSource>();

        /// <summary>
        /// Loading waits for these because every check reads meta state.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[]
            {
            Serviceable.MetaStateService,
            Serviceable.TextsService
        };

        /// <summary>
        /// Each check may await a resolution, so the next check only starts after the previous
        /// prompt has been resolved.
        /// </summary>
        protected override async UniTask OnLoading()
        {
            await ValidateCapital();
            await ValidateWorld();
            await ValidateGame();
        }


        async UniTask ValidateCapital()
        {
            if (!AnyCapitalUpgradesToRefund()) return;

            Log.Info("Capital upgrades to refund!");
            // A new source is made for each prompt, so observers see a fresh non-null value rather
            // than an already completed one.
            CapitalResolveTask.Value = new UniTaskCompletionSource();
            await CapitalResolveTask.Value.Task;
            RefundCapitalUpgrades();
            // The refund list was just cleared, and saving persists the empty list; without this
            // save the stored list would still hold the entries and they would be refunded again
            // on the next load.
            Serviceable.MetaStateService.SaveState();
            CapitalResolveTask.Value = null;
        }

        void RefundCapitalUpgrades()
        {
            foreach (var refund in Serviceable.MetaStateService.Capital.upgradesRefunds)
            {
                // Each stored refund entry is wrapped with a target-typed new into the type that
                // Add accepts.
                Serviceable.MetaEconomyService.Add(new(refund));
            }
            Serviceable.MetaStateService.Capital.upgradesRefunds.Clear();
        }


        async UniTask ValidateWorld()
        {
            // Nothing is done when the codes match or when no world save file exists, because
            // there is nothing to discard.
            if (IsWorldValid() || NoWorldSaveFile()) return;

            Log.Info("World version incompatible!");
            WorldResolveTask.Value = new UniTaskCompletionSource();
            await WorldResolveTask.Value.Task;
            RemoveOldWorldSave();
            WorldResolveTask.Value = null;
        }

        void RemoveOldWorldSave()
        {
            try
            {
                // File.Delete does not throw for a missing file; IO or permission errors are
                // logged and loading carries on.
                File.Delete(GetWorldSavePath());
            }
            catch (System.Exception e)
            {
                Log.Error("Failed to remove incompatible world save! Reason: " + e.Message);
            }
        }


        async UniTask ValidateGame()
        {
            // NoGameSaveFile is also true when meta state reports no active game, even if the file
            // still exists.
            if (IsGameValid() || NoGameSaveFile()) return;

            Log.Info("Game version incompatible!");
            // Runs before the prompt, so currentRunRewards is non-empty while the prompt is
            // pending and when GrantGameRewards runs.
            EnsureAnyRewards();
            GameResolveTask.Value = new UniTaskCompletionSource();
            await GameResolveTask.Value.Task;
            RemoveOldGameSave();
            // The save is deleted first, then rewards and goals are updated, and the single
            // SaveMeta call persists all of these meta state changes together.
            GrantGameRewards();
            ResetGoals();
            SaveMeta();
            GameResolveTask.Value = null;
        }

        void RemoveOldGameSave()
        {
            try
            {
                File.Delete(GetGameSavePath());
            }
            catch (System.Exception e)
            {
                Log.Error("Failed to remove incompatible game save! Reason: " + e.Message);
            }
        }

        void EnsureAnyRewards()
        {
            // A null or empty list is replaced by the configured defaults converted with
            // ToCurrency; a non-empty list is left unchanged.
            if (State.currentRunRewards == null || State.currentRunRewards.Count == 0)
                State.currentRunRewards = Config.defaultGameRewards.Select(c => c.ToCurrency()).ToList();
        }

        void GrantGameRewards()
        {
            try
            {
                // The discarded game counts as both finished and won. An exception stops the
                // remaining rewards and the stat updates and is only logged, while rewards already
                // added stay added.
                foreach (var reward in State.currentRunRewards)
                {
                    Serviceable.MetaEconomyService.Add(reward);
                }
                Serviceable.MetaStateService.Stats.gamesFinished++;
                Serviceable.MetaStateService.Stats.gamesWon++;
            }
            catch (System.Exception e)
            {
                Log.Error("Failed to grant rewards for discarded game! Reason: " + e.Message);
            }
        }

        void ResetGoals()
        {
            foreach (var goal in Serviceable.MetaStateService.Goals.goals)
            {
                // Each goal's settings model gets OnGameReset with that goal's saved state.
                Serviceable.Settings.GetGoal(goal.model).OnGameReset(goal);
            }
        }

        void SaveMeta()
        {
            Serviceable.MetaStateService.SaveState();
        }

        /// <summary>
        /// Uses WorldStateService's public file name constant, so this path and WorldStateService's
        /// own save path point to the same file.
        /// </summary>
        static string GetWorldSavePath() => Path.Combine(Serviceable.ProfilesService.GetFolderPath(), Rendania.Services.WorldStateService.WorldMapSaveFileName);
        static string GetGameSavePath() => Path.Combine(Serviceable.ProfilesService.GetFolderPath(), "Save.save");



        /// <summary>
        /// Plain equality check; WorldStateService writes the current world code into this state
        /// whenever it creates a new world.
        /// </summary>
        bool IsWorldValid() => State.worldSupportCode == Config.currentWorldCode;
        bool NoWorldSaveFile() => !File.Exists(GetWorldSavePath());
        bool NoGameSaveFile() => !Serviceable.MetaStateService.Gameplay.hasActiveGame || !File.Exists(GetGameSavePath());
        bool IsGameValid() => State.gameSupportCode == Config.currentGameCode;
        bool AnyCapitalUpgradesToRefund() => Serviceable.MetaStateService.Capital.upgradesRefunds.Count > 0;
    }
}
