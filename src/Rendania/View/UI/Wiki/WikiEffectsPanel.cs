/*
 * Lists the distinct effects found in the season reward tables of every pickable biome, and
 * previews the picked one. OnStart builds a deferred query, and each OnShow enumerates it into
 * slots, with unlocked effects by name first and then locked ones by unlock level. Picking a slot
 * moves the highlight and shows that effect in the preview.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiEffectsPanel : WikiCategoryPanel
    {
        [SerializeField] WikiEffectPreview preview;
        [SerializeField] List<WikiEffectSlot> slots;
        
        WikiEffectSlot current;
        /// <summary>
        /// Holds a deferred LINQ query, not a list. It is null until OnStart, so OnShow needs
        /// OnStart to have run first.
        /// </summary>
        IEnumerable<Model.EffectModel> effects;

        protected override void OnStart()
        {
            PrepareEffects();
        }

        void PrepareEffects()
        {
            effects = GetAllUniqueCornerstones(GetAllPlayableBiomes());
        }

        WorldMap.BiomeModel[] GetAllPlayableBiomes() => MB.Settings.biomes.Where(b => b.canBePicked).ToArray();

        IEnumerable<Model.EffectModel> GetAllUniqueCornerstones(WorldMap.BiomeModel[] biomes) {
            // Distinct uses the model's default equality, so an effect listed in several biomes or
            // seasons appears once.
            var all = biomes
                .SelectMany(b => b.seasons.SeasonRewards.SelectMany(sr => sr.effectsTable.GetAllEffects()))
                .Distinct();

            // Because the query is deferred, the whole biome scan reruns for both the unlocked and
            // locked branches on every enumeration. Unlock state is therefore current at each
            // show.
            var unlocked = all.Where(IsUnlocked).OrderBy(b => b.DisplayName);
            var locked = all.Where(IsLocked).OrderBy(GetUnlockLevel);

            return unlocked.Concat(locked);
        }

        bool IsLocked(Model.EffectModel effect) => !MetaConditionsService.IsUnlocked(effect);

        bool IsUnlocked(Model.EffectModel effect) => MetaConditionsService.IsUnlocked(effect);

        int GetUnlockLevel(Model.EffectModel effect)
        {
            var level = MetaConditionsService.GetUnlockLevel(effect);
            // Levels of zero or below become int.MaxValue and sort last. For example, levels 2, 0
            // and 5 order as 2, 5, 0.
            return level <= 0 ? int.MaxValue : level;
        }

        protected override void OnShow()
        {
            SetUpSlots();
            EnsureAnyPick();
        }

        void SetUpSlots()
        {
            var index = 0;
            foreach (var effect in effects) {
                this.GetOrCreate<WikiEffectSlot>(slots, index++).SetUp(effect, Pick);
            }

            this.HideRest(slots, index);
        }

        void EnsureAnyPick()
        {
            if (current == null) {
                // First throws if the slot list is empty. Otherwise it picks index 0, the first
                // unlocked effect by name when any exist.
                Pick(slots.First());                
            }
        }

        void Pick(WikiEffectSlot slot)
        {
            // Picking the current slot again does nothing, so the preview is not refreshed.
            if (slot == current) {
                return;
            }

            current?.Unhilight();

            current = slot;
            current.Highlight();

            preview.Show(current.Effect);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(preview, out preview, "Content/Preview");
            this.EnsureArray(slots, out slots);
        }
    }
}
