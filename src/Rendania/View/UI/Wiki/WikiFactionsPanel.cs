/*
 * Lists every faction from settings and previews the picked one. Each show rebuilds the slots in
 * settings order and picks the first slot if nothing is picked yet.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiFactionsPanel : WikiCategoryPanel
    {
        [SerializeField] WikiFactionPreview preview;
        [SerializeField] List<WikiFactionSlot> slots;
        
        WikiFactionSlot current;

        /// <summary>
        /// Left empty because the faction list is read fresh from settings on every show.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnShow()
        {
            SetUpSlots();
            EnsureAnyPick();
        }

        void SetUpSlots()
        {
            var index = 0;
            // Unlike the building and effect panels, there is no unlock split or sorting here.
            // Slots follow the settings order.
            foreach (var faction in GetFactions()) {
                this.GetOrCreate<WikiFactionSlot>(slots, index++).SetUp(faction, Pick);
            }

            this.HideRest(slots, index);
        }

        static IEnumerable<FactionModel> GetFactions() => MB.Settings.factions;

        void EnsureAnyPick()
        {
            if (current == null) {
                // First throws if the slot list is empty. Otherwise it picks the slot for the
                // first faction in settings.
                Pick(slots.First());                
            }
        }

        void Pick(WikiFactionSlot slot)
        {
            // Re-picking the current slot does nothing, so the preview is not rebuilt.
            if (slot == current) {
                return;
            }

            current?.Unhilight();

            current = slot;
            current.Highlight();

            preview.Show(current.Faction);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(preview, out preview, "Content/Preview");
            this.EnsureArray(slots, out slots);
        }
    }
}
