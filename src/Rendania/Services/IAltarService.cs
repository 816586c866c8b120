/*
 * Altar service contract: UniRx subjects announcing pick, allowed-resource and villager-allowed
 * changes, which any holder can also push to; price, upgrade, affordability and charge queries for
 * an altar effect; Switch and IsAllowed pairs for races and meta currencies, plus a villagers
 * flag; and Pick plus a debug apply.
 */
using UniRx;

namespace Rendania.Services
{
    public interface IAltarService : IGameService
    {
        Subject<Unit> OnPickChanged { get; }
        Subject<Unit> OnAllowedResourcesChanged { get; }
        Subject<bool> OnVillagersAllowedChanged { get; }

        bool HasActivePick();
        bool IsUpgrade(Model.AltarEffectModel model);
        bool CanBuy(Model.AltarEffectModel model);
        int SumAllowedMetaValue();
        int SumAllowedRaces();
        int GetFullMetaPriceFor(Model.AltarEffectModel model);
        int GetVillagersPriceFor(Model.AltarEffectModel model);
        bool IsAllowed(Model.RaceModel race);
        bool IsAllowed(Model.MetaCurrencyModel currency);
        void Switch(Model.RaceModel race);
        void Switch(Model.MetaCurrencyModel currency);
        void SwitchVillagersAllowed();
        bool AreVillagersAllowed();
        void Pick(Model.AltarEffectModel model);
        bool HasChargeFor(int index);
        void DebugApply(Model.AltarEffectModel effect);
    }
}
