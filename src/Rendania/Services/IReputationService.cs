/*
 * Tracks reputation and its penalty as reactive floats against integer win and lose thresholds. It
 * streams changes and the game result as a bool, and lets callers add points, add penalty or
 * abandon.
 */
using Rendania.Buildings;
using System;
using UniRx;

namespace Rendania.Services
{
    public interface IReputationService : IGameService
    {
        IObservable<bool> OnGameResult { get; }
        IObservable<ReputationChange> OnReputationChanged { get; }
        IObservable<ReputationChange> OnReputationPenaltyChanged { get; }

        ReactiveProperty<float> Reputation { get; }
        ReactiveProperty<float> ReputationPenalty { get; }

        bool IsGameFinished();
        bool HasReputationPenaltyToLoose();
        float GetPenaltyLeftToLoose();
        float GetReputationPenaltyPerSec();
        bool IsValidReputationGain(float amount);
        /// <summary>
        /// source defaults to Other and reason to null. The penalty method below instead requires a
        /// source and adds a force flag defaulting to false.
        /// </summary>
        void AddReputationPoints(float amount,
            ReputationChangeSource source = ReputationChangeSource.Other,
            string reason = null);
        void AddReputationPenalty(float amount,
            ReputationChangeSource source,
            bool force = false,
            string reason = null);
        int GetReputationToWin();
        int GetReputationPenaltyToLoose();
        float GetBaseReputationPenaltyPerSec();
        void Abandon();
    }
}
