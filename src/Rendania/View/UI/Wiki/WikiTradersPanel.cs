/*
 * Lists all traders from settings as wiki slots in a computed order and shows the selected one in
 * the preview. OnShow fills slots in that order and hides the extras. If nothing is selected, it
 * then picks the first slot. Pick moves the highlight and refreshes the preview.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiTradersPanel : WikiCategoryPanel
    {
        [SerializeField] private WikiTraderPreview preview;
        [SerializeField] private List<WikiTraderSlot> slots;

        private WikiTraderSlot current;

        protected override void OnStart() {}

        protected override void OnShow() { SetUpSlots();
            EnsureAnyPick(); }

        private void SetUpSlots()
        {
            var index = 0;

            foreach (TraderModel trader in GetTraders())

                slots.GetOrCreate(index++)
                    .SetUp(trader, Pick);

            slots.HideRest(index);
        }

        private static IEnumerable<TraderModel> GetTraders()
        {
            // Sort keys, in order: unlocked traders first. Then unlock level zero after nonzero
            // levels, since false sorts before true. Then ascending unlock level, then display
            // name. Example: with equal unlock state, levels 0, 3 and 1 come out as 1, 3, 0.
            IEnumerable<TraderModel> result =
                from b in MB.Settings.traders
                orderby MB.MetaConditionsService.IsUnlocked(b) descending,
                        MB.MetaConditionsService.GetUnlockLevel(b) == 0,
                        MB.MetaConditionsService.GetUnlockLevel(b),
                        b.displayName.Text
                select b;

            return result;
        }

        /// <summary>
        /// Slot 0 is filled from the first sorted trader, so the default pick is the top of that
        /// order.
        /// </summary>
        private void EnsureAnyPick() { if (current == null) Pick(slots.First()); }

        private void Pick(WikiTraderSlot slot)
        {
            // Picking the selected slot again does nothing, so the preview is not redrawn.
            if (slot == current) return;
            
            current?.Unhilight();
            current = slot;
            current.Highlight();

            preview.Show(current.Trader);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(ref preview, "Content/Preview");
            this.EnsureArray(ref slots);
        }
    }
}
