/*
 * Lists every race from settings as a slot and shows the selected race in the preview. Each show
 * rebuilds the slots in settings order and hides the unused ones. If nothing is selected yet, it
 * then picks the first slot. Pick moves the highlight and refreshes the preview.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiRacesPanel : WikiCategoryPanel
    {
        [SerializeField] private WikiRacePreview preview;
        [SerializeField] private List<WikiRaceSlot> slots;

        private WikiRaceSlot current;
        
        protected override void OnStart() {}

        protected override void OnShow() { SetUpSlots();
            EnsureAnyPick(); }

        private void SetUpSlots()
        {
            var index = 0;

            foreach (RaceModel race in MB.Settings.Races)

                slots.GetOrCreate(index++)
                    .SetUp(race, Pick);

            // Slots left over from a longer earlier list are hidden, not removed.
            slots.HideRest(index);
        }

        /// <summary>
        /// The selection survives later shows, so the first slot is picked only the first time.
        /// </summary>
        private void EnsureAnyPick() { if (current == null) Pick(slots.First()); }

        private void Pick(WikiRaceSlot slot)
        {
            // Picking the current slot again does nothing, so the preview is not redrawn.
            if (slot == current) return;

            current?.Unhilight();
            current = slot;
            current.Highlight();

            preview.Show(current.Race);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref preview, "Content/Preview");
            this.EnsureArray(ref slots);
        }
    }
}
