/*
 * Runs reputation reward picks: current options, a wildcard choice, paid rerolls and pick charges.
 * A Subject asks for the pick popup and a reactive int counts rewards to collect.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using System.Collections.Generic;
using UniRx;

namespace Rendania.Services
{
    public interface IReputationRewardsService : IGameService
    {
        Subject<Unit> PickPopupRequested { get; }
        /// <summary>
        /// A writable ReactiveProperty, so any holder can set its value and subscribers receive
        /// each change.
        /// </summary>
        ReactiveProperty<int> RewardsToCollect { get; }

        void RewardPicked(BuildingModel building);
        bool HasRewardFor(int index);
        List<ReputationReward> GetCurrentPicks();
        void ValidateCurrentOptions();
        List<BuildingModel> GetWildcardOptions();
        void WildcardPicked(BuildingModel building);
        bool CanAffordReroll();
        void Reroll();
        Good GetRerollPrice();
        void GrantWildPick();
        void RemovePickCharge();
        string DebugRolls(int games);
        bool IsAnyOrderReward(BuildingModel model);
        bool CanPickOption(int index);
    }
}
