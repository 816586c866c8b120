/*
 * Tracks reputation and its penalty, keeping the values in the game objectives state and mirroring
 * them into reactive properties, and ends the game when either reaches its limit. On loading, the
 * properties are seeded from the state. A per-frame update starts only from the services-loading
 * callback; it grows the penalty by its rate times game delta time and runs the grace period down
 * while the penalty sits at its cap. Points and penalty added from outside are clamped, written to
 * the state and then to the property, and reported with the amount actually applied. FinishGame
 * sets the won/lost flags that the update and the add methods check before doing anything.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The settlement's objectives: reputation up to the goal of the embark's conditions wins the game, the reputation
    // penalty (impatience) growing up to its limit loses it once the grace period has run out.
    public class ReputationService : GameService, IReputationService
    {
        public IObservable<bool> OnGameResult => gameResultSubject;
        /// <summary>
        /// The amount reported is the change after clamping, so it can be smaller than requested,
        /// or zero when the value is already at its bound.
        /// </summary>
        public IObservable<ReputationChange> OnReputationChanged => reputationChangedSubject;
        public IObservable<ReputationChange> OnReputationPenaltyChanged => penaltyChangedSubject;

        /// <summary>
        /// Mirrors of State.reputation and State.reputationPenalty; every change writes the state
        /// first and the property right after, so both hold the same number.
        /// </summary>
        public ReactiveProperty<float> Reputation { get; } = new ReactiveProperty<float>();
        public ReactiveProperty<float> ReputationPenalty { get; } = new ReactiveProperty<float>();

        /// <summary>
        /// Read through the services on every access, so they follow whatever state StateService
        /// holds at the time, including one swapped in by InjectState.
        /// </summary>
        GameObjectivesState State => Serviceable.StateService.GameObjectives;
        MetaConditionsState Conditions => Serviceable.MetaStateService.GameConditions;

        readonly Subject<bool> gameResultSubject = new Subject<bool>();
        readonly Subject<ReputationChange> reputationChangedSubject = new Subject<ReputationChange>();
        readonly Subject<ReputationChange> penaltyChangedSubject = new Subject<ReputationChange>();

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService
        };

        protected override UniTask OnLoading()
        {
            // A loaded game starts from its saved values, a new one from those of the state just
            // created.
            Reputation.Value = State.reputation;
            ReputationPenalty.Value = State.reputationPenalty;
            // The update is deferred to the services-loading callback, since it uses the time,
            // effects and meta services, which are not listed as dependencies.
            AddServicesLoadingCallback(SetUpUpdate);
            return base.OnLoading();
        }

        void SetUpUpdate()
        {
            Serviceable.RXService.EveryUpdate().Subscribe(Update).AddTo(destroyDisposables);
        }

        void Update()
        {
            if (IsGameFinished())
                return;

            // E.g. a rate of 0.1 per second, a delta of 0.5 s and a penalty of 3 give 3.05;
            // SetPenalty caps the result at the loss limit.
            SetPenalty(ReputationPenalty.Value + GetReputationPenaltyPerSec() * Serviceable.GameTimeService.DeltaTime);
            // Runs after the penalty step, so a penalty that reaches the cap this frame already
            // counts toward the loss.
            UpdateGracePeriod();
        }

        void UpdateGracePeriod()
        {
            // Below the cap the grace period is refilled to its full value every frame, so it only
            // runs down while the penalty stays capped. Any drop below the cap resets it: with 20
            // s of grace, the penalty must stay at the cap for 20 s of game time to lose.
            if (!HasReputationPenaltyToLoose())
            {
                State.gracePeriodLeft = Serviceable.EffectsService.GetGracePeriod();
                return;
            }

            State.gracePeriodLeft -= Serviceable.GameTimeService.DeltaTime;
            if (State.gracePeriodLeft <= 0f)
                FinishGame(false);
        }

        #region REPUTATION

        /// <summary>
        /// Checks only the sign and whether the game is still running, not whether reputation is
        /// already at the goal.
        /// </summary>
        public bool IsValidReputationGain(float amount) => amount > 0f && !IsGameFinished();

        public void AddReputationPoints(float amount, ReputationChangeSource source = ReputationChangeSource.Other, string reason = null)
        {
            if (IsGameFinished())
                return;

            var previous = Reputation.Value;
            // Clamped to 0..goal, so a negative amount can lower reputation. E.g. a goal of 14,
            // 13.5 held and +2 added give 14; the change reported is 0.5, and the game is won.
            State.reputation = Mathf.Clamp(previous + amount, 0f, GetReputationToWin());
            Reputation.Value = State.reputation;
            reputationChangedSubject.OnNext(new ReputationChange { amount = State.reputation - previous, source = source, reason = reason });

            // Checked after the change event, so listeners see the last gain before the result.
            if (State.reputation >= GetReputationToWin())
                FinishGame(true);
        }

        public int GetReputationToWin() => Conditions.reputationToWin;

        #endregion

        #region PENALTY

        public void AddReputationPenalty(float amount, ReputationChangeSource source, bool force = false, string reason = null)
        {
            // force skips only this check. Reaching the cap here does not end the game by itself;
            // only the grace period in Update does.
            if (IsGameFinished() && !force)
                return;

            var previous = ReputationPenalty.Value;
            SetPenalty(previous + amount);
            penaltyChangedSubject.OnNext(new ReputationChange { amount = ReputationPenalty.Value - previous, source = source, reason = reason });
        }

        void SetPenalty(float value)
        {
            // The clamp keeps the penalty at most the limit, so HasReputationPenaltyToLoose holds
            // exactly at the cap.
            State.reputationPenalty = Mathf.Clamp(value, 0f, GetReputationPenaltyToLoose());
            ReputationPenalty.Value = State.reputationPenalty;
        }

        public bool HasReputationPenaltyToLoose() => ReputationPenalty.Value >= GetReputationPenaltyToLoose();

        public float GetPenaltyLeftToLoose() => GetReputationPenaltyToLoose() - ReputationPenalty.Value;

        public int GetReputationPenaltyToLoose() => Conditions.reputationPenaltyToLoose;

        public float GetBaseReputationPenaltyPerSec() => Conditions.reputationPenaltyPerSec;

        /// <summary>
        /// The base rate is scaled by the state's rate plus the perk bonus, floored at zero so the
        /// penalty never shrinks over time. E.g. base 0.2, rate 1 and bonus -0.3 give 0.2 × 0.7 =
        /// 0.14 per second; a bonus of -1.5 gives 0.
        /// </summary>
        public float GetReputationPenaltyPerSec()
            => GetBaseReputationPenaltyPerSec() * Mathf.Max(0f, State.reputationPenaltyRate + Serviceable.MetaStateService.Perks.reputationPenaltyBonusRate);

        #endregion

        #region RESULT

        /// <summary>
        /// Both outcomes are kept as flags in the state, so a finished game stays finished after a
        /// save and load.
        /// </summary>
        public bool IsGameFinished() => State.hasWon || State.hasLost;

        /// <summary>
        /// Counts as a loss; a game already finished is left alone, so its result is not recorded
        /// twice.
        /// </summary>
        public void Abandon()
        {
            if (!IsGameFinished())
                FinishGame(false);
        }

        void FinishGame(bool hasWon)
        {
            // The flags are set first, so AddReputationPoints or Abandon called from the listeners
            // below return early instead of finishing the game again. The result stream is
            // notified last, after the record, goals and stats.
            State.hasWon = hasWon;
            State.hasLost = !hasWon;
            Log.Info($"[Reputation] Game finished, won: {hasWon}");

            new GameResultRecorder().Record(hasWon);
            Serviceable.GameServices.GameGoalsService.RecalculateGameGoals();
            Serviceable.StatsService.GameFinished(hasWon);
            gameResultSubject.OnNext(hasWon);
        }

        #endregion
    }
}
