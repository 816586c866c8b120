/*
 * Keeps resolve globally and per race, with resolve effects counted in stacks, and reports target
 * resolve, reputation gain, leaving progress and favoring status. Races are passed as name strings
 * throughout, while needs and effects are passed as models. Effects arrive globally, per race, or
 * per villager through EffectAdded and EffectRemoved. OnResolveChanged emits Unit only, so
 * subscribers re-read values.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using System;
using System.Collections.Generic;
using UniRx;

namespace Rendania.Services
{
    public interface IResolveService : IGameService
    {
        IObservable<Unit> OnResolveChanged { get; }
        Subject<string> OnRaceFavored { get; }
        /// <summary>
        /// The outer key is a race name string, and the inner dictionary maps each
        /// ResolveEffectModel to an int.
        /// </summary>
        Dictionary<string, Dictionary<ResolveEffectModel, int>> Effects { get; }

        /// <summary>
        /// The Change methods and SetRaceResolve take float amounts. Reads return a float, or an
        /// int through GetRoundedResolveFor.
        /// </summary>
        void ChangeGlobalResolve(float amount);
        void ChangeRaceResolve(string race, float amount);
        void SetRaceResolve(string race, float amount);
        float GetResolve();
        float GetResolveFor(string race);
        int GetRoundedResolveFor(string race);
        int GetRawChangeFor(string race);
        int GetTargetResolveFor(string race);
        int PreviewTargetResolveFor(string race);
        float GetReputationGainFor(string race);
        int GetMinResolveForReputation(string race);
        float GetRawResolveChangeFor(string race, bool positive);
        float GetLeavingProgress(string race);
        float GetLeavingTimeLeft(string race);
        int GetAmountOfFulfilled(NeedModel need);
        int GetAmountOfImpacted(string race, ResolveEffectModel effect);
        int GetAmountOfNotImpacted(string race, ResolveEffectModel effect);
        float GetAverageResolveImpact(string race, ResolveEffectModel effect);
        int GetRoundedAverageResolveImpact(string race, ResolveEffectModel effect);
        int GetOthersImpact(string race, bool positive);
        bool ShouldDisplayAsOther(ResolveEffectModel effect, int affected, bool positive);
        void AddGlobalEffect(ResolveEffectModel effect);
        void RemoveGlobalEffect(ResolveEffectModel effect);
        int GetGlobalEffectStacks(ResolveEffectModel effect);
        int GetRaceEffectStacks(string race, ResolveEffectModel effect);
        void AddRaceEffect(string race, ResolveEffectModel effect);
        void RemoveRaceEffect(string race, ResolveEffectModel effect);
        /// <summary>
        /// Leave, IsRaceLeaving and WillRaceLeave take the same race string. GetLeavingProgress and
        /// GetLeavingTimeLeft report leaving as floats.
        /// </summary>
        void Leave(string race);
        bool IsRaceLeaving(string race);
        bool WillRaceLeave(string race);
        bool IsAnyFavored();
        bool IsFavored(string race);
        /// <summary>
        /// FavorRace takes a race name while StopFavoringRace takes none. Cooldown state is read
        /// separately through IsFavoringOnCooldown and GetFavorCooldownLeft.
        /// </summary>
        void FavorRace(string race);
        void StopFavoringRace();
        bool IsFavoringOnCooldown();
        float GetFavorCooldownLeft();
        float GetDisplayableReputationChange();
        float GetDisplayableReputationChange(string race);
        bool IsRaceReputationSource(string race);
        void EffectAdded(Villager villager, ResolveEffectModel effect);
        void EffectRemoved(Villager villager, ResolveEffectModel effect);
        /// <summary>
        /// Previews take an int resolve, global or for one race, unlike the float amounts of the
        /// Change methods.
        /// </summary>
        void ChangeGlobalEffectPreview(int resolve);
        void ChangeRaceEffectPreview(string race, int resolve);
    }
}
