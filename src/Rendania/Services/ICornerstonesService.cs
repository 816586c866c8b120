/*
 * Declares cornerstone reward picking, rerolling and extra picks, with three payload-free Subjects
 * for pick changes, picked rewards and rerolls.
 */
using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public interface ICornerstonesService : IGameService
    {
        Subject<Unit> OnPicksChanged { get; }
        Subject<Unit> OnRewardsPicked { get; }
        Subject<Unit> OnReroll { get; }

        void Pick(EffectModel reward);
        void GrantExtraPick(int year);
        int GetRerollsLeft();
        void Reroll();
        void RemoveEtherealOptions();
        RewardPickState GetCurrentPick();
        bool CanPickOption(int index);
    }
}
