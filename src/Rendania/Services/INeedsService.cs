/*
 * Keeps permission flags for raw foods and for race and need pairs, and grants and clears need
 * perks on villagers. It answers queries per pair, for a whole race or across all raw food, and
 * reports current and maximum resolve impact as ints.
 */
using Rendania.Characters.Villagers;
using Rendania.Model;

namespace Rendania.Services
{
    public interface INeedsService : IGameService
    {
        void AddPerk(string building, string perk);
        void RemovePerk(string building, string perk);
        void GrantPerksFor(Villager villager, NeedModel need);
        void GrantPerksForFood(Villager villager);
        void ClearNeedsPerksFor(Villager villager);
        /// <summary>
        /// Three overloads read permission: by raw food name, by race and need models, or by race
        /// and need names. Setters exist only for the first two forms, so string race and need
        /// pairs can be read but not set here.
        /// </summary>
        bool IsPermited(string rawFood);
        bool IsPermited(RaceModel race, NeedModel need);
        bool IsPermited(string race, string need);
        void SetPermision(RaceModel race, NeedModel need, bool isOn);
        void SetPermision(string rawFood, bool isOn);
        bool IsEquallyProhibited(RaceModel race, NeedModel need);
        bool IsUnfairlyProhibited(RaceModel race, NeedModel need);
        bool ShouldFeelEquallyProhibited(RaceModel race, NeedModel need);
        bool ShouldFeelUnfairlyProhibited(RaceModel race, NeedModel need);
        bool AreAllNeedsPermited(RaceModel race);
        bool AreAllNeedsProhibited(RaceModel race);
        bool IsAllRawFoodPermited();
        bool IsAllRawFoodProhibited();
        int GetCurrentResolveImpact(RaceModel race, NeedModel need);
        int GetMaxResolveImpact(RaceModel race, NeedModel need);
    }
}
