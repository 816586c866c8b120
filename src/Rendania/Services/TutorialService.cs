/*
 * Keeps the tutorial phase in meta state and mirrors it into the reactive Phase. On load it can
 * override the phase from debug build settings, then copies it into Phase and consumes tutorial
 * rewards when they are due. Progress and ResetTo write both the stored phase and Phase. Skipping
 * jumps to WorldEnd, marks the intro as done, consumes rewards, raises the finished-games count,
 * requests a new game and saves meta state. ResetTutorial returns to None and clears any city
 * standing on the two tutorial fields.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Tutorial.Model;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public class TutorialService : MetaService, ITutorialService
    {
        public ReactiveProperty<TutorialPhase> Phase { get; } = new ReactiveProperty<TutorialPhase>();

        TutorialState State => Serviceable.MetaStateService.Tutorial;
        TutorialsConfig Config => Serviceable.Settings.tutorialsConfig;



        protected override IService[] GetDependencies() => new IService[]
            {
            Serviceable.MetaStateService,
            Serviceable.ClientPrefsService
        };

        protected override UniTask OnLoading()
        {
            // The debug override has to run before SetUpTutorialPhase so that Phase picks it up,
            // and EnsureTutorialRewards reads Phase.Value, so it has to come last.
            CheckForDebugTutorialPhase();
            SetUpTutorialPhase();
            EnsureTutorialRewards();

            return base.OnLoading();
        }

        void CheckForDebugTutorialPhase()
        {
            if (!Serviceable.IsDebugMode)
                return;

            if (Serviceable.Build.skipTutorial)
                return;

            // Applies only in debug mode without skipTutorial, and only a value other than None
            // replaces the saved phase.
            if (Serviceable.Build.debugTutorialPhase != TutorialPhase.None)
                State.phase = Serviceable.Build.debugTutorialPhase;
        }


        void SetUpTutorialPhase()
        {
            Phase.Value = State.phase;
        }



        // BASIC

        public bool IsActive()
        {
            if (IsFinishedOrDisabled())
                return false;

            // Relies on the enum order: the tutorial counts as active only inside three phase
            // windows, each with a mix of inclusive and exclusive bounds as written.
            if (Phase.Value >= TutorialPhase.IntroStart && Phase.Value < TutorialPhase.WaitingAfterIntro)
                return true;

            if (Phase.Value > TutorialPhase.WorldEnd1 && Phase.Value < TutorialPhase.BonfiresIntro)
                return true;

            if (Phase.Value > TutorialPhase.BonfiresEnd && Phase.Value < TutorialPhase.TrainerIntro1)
                return true;

            return false;
        }

        void EnsureTutorialRewards()
        {
            // When the tutorial is disabled or the phase has reached CraftingEnd, every reward in
            // both lists whose Name is not already in activeRewards is consumed; rewards already
            // listed there are skipped.
            if (IsDisabled() || Phase.Value >= TutorialPhase.CraftingEnd)
                foreach (var reward in Serviceable.Settings.tutorialsConfig.Tutorial1Rewards)
                {
                    if (!Serviceable.MetaStateService.Rewards.activeRewards.Contains(reward.Name)) reward.Consume();
                }

            if (IsDisabled() || Phase.Value >= TutorialPhase.CraftingEnd)
                foreach (var reward in Serviceable.Settings.tutorialsConfig.Tutorial2Rewards)
                {
                    if (!Serviceable.MetaStateService.Rewards.activeRewards.Contains(reward.Name)) reward.Consume();
                }
        }

        public bool IsFnished()
        {
            // Only the exact value WorldEnd counts as finished, because this is an equality check
            // rather than >=.
            return Phase.Value == TutorialPhase.WorldEnd;
        }

        public bool IsFinishedOrDisabled() => IsFnished() || IsDisabled();

        bool IsDisabled()
        {
            // True only in debug mode with skipTutorial set.
            return Serviceable.IsDebugMode && Serviceable.Build.skipTutorial;
        }



        // PROGRESS / RESET

        public void Progress(TutorialPhase phase)
        {
            // The phase must move strictly forward, but this is checked only when assertions are
            // on. Unlike ResetTo, this method also reports the phase to analytics.
            if (DebugModes.Assertions) UnityEngine.Assertions.Assert.IsTrue(phase > State.phase, $"Can't progress tutorial from {State.phase} to {phase}");

            State.phase = phase;
            Phase.Value = State.phase;
            Serviceable.AnalyticsService.Funnel.TutorialPhase(phase);

            Log.Info($"[TUT] Progress to {phase}");


        }

        /// <summary>
        /// No ordering check and no analytics, so the phase can move backwards.
        /// </summary>
        public void ResetTo(TutorialPhase phase)
        {
            State.phase = phase;
            Phase.Value = State.phase;

            Log.Info($"[TUT] Reset to {phase}");
        }

        public void ResetIntro()
        {
            State.introCompleted = false;
        }

        public void MarkIntroCompleted()
        {
            State.introCompleted = true;
        }


        // BIOMES

        public bool IsFirstTutorial(BiomeModel biome) => biome == Config.tutorial1Biome;
        public bool IsSecondTutorial(BiomeModel biome) => biome == Config.tutorial2Biome;
        public bool IsAnyTutorial(BiomeModel biome) => IsFirstTutorial(biome) || IsSecondTutorial(biome);



        // SKIPPING
        public void SkipTutorial()
        {
            // Sent before ResetTo, so analytics gets the phase at which the player skipped.
            SendSkipAnalytics();
            ResetTo(TutorialPhase.WorldEnd);
            MarkIntroCompleted();
            EnsureTutorialRewards();
            // Done before the save so that the adjusted count is persisted.
            EnsureProperStats();
            ClearCurrentGame();
            SaveMetaSave();
        }

        void ClearCurrentGame()
        {
            new GameSaveService().RequestNewGame();
        }

        void EnsureProperStats()
        {
            // A count of 0 or 1 becomes 2, while a count of 3 is left unchanged.
            if (GetFinishedGames() <= 1)
                Serviceable.MetaStateService.Stats.gamesFinished = 2;
        }

        void SaveMetaSave()
        {
            Serviceable.MetaStateService.SaveState();
        }

        int GetFinishedGames()
        {
            return Serviceable.MetaStateService.Stats.gamesFinished;
        }

        void SendSkipAnalytics()
        {
            // Skip events are reported only while gamesFinished is 2 or less.
            if (GetFinishedGames() > 2)
                return;

            Serviceable.AnalyticsService.Funnel.OnTutorialSkipped(Phase.Value);
        }



        // RESETTING

        public void ResetTutorial()
        {
            ResetState();
            EnsureEmptyFields();
        }

        void ResetState()
        {
            // The intro flag is cleared and the phase set to None; ResetTo also updates Phase.
            Serviceable.TutorialService.ResetIntro();
            Serviceable.TutorialService.ResetTo(TutorialPhase.None);
        }

        void EnsureEmptyFields()
        {
            // A tutorial field is cleared only when a city is registered there.
            if (Serviceable.WorldStateService.IsCity(Config.tutorial1Field))
                RemoveTown(Config.tutorial1Field);

            if (Serviceable.WorldStateService.IsCity(Config.tutorial2Field))
                RemoveTown(Config.tutorial2Field);
        }

        void RemoveTown(Vector3Int field)
        {
            Serviceable.WorldStateService.ClearCity(field);
        }
    }
}
