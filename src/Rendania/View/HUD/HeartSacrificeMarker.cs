/*
 * Shows a marker next to the fuel category button while the first hearth has any sacrifice effect
 * enabled. SetUp receives the category slots from GoodsHUD, registers a slow periodic check and
 * runs it once at once. Each check toggles the content and, only while it is visible, moves the
 * marker onto the fuel slot's position.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.HUD
{
    public class HeartSacrificeMarker : GameMB
    {
        /// <summary>
        /// Category whose HUD slot the marker follows.
        /// </summary>
        [SerializeField] GoodCategoryModel fuelCategory; 
        [SerializeField] GameObject content;
        private List<GoodsCategoryHUDSlot> slots;

        public void SetUp(List<GoodsCategoryHUDSlot> slots)
        {
            this.slots = slots;
            SetUpSlowUpdate(SlowUpdate, true);
            // Runs once immediately so the marker state is right before the first slow tick.
            SlowUpdate();
        }

        private void SetUpPosition()
        {
            if (slots == null) return;
            var fuelHUDSlot = FindFuelSlot(slots);
            if (fuelHUDSlot == null) return;
            transform.position = fuelHUDSlot.Position;
        }

        private void SlowUpdate()
        {
            content.SetActive(IsAnyFuelUsed());
            // Positioning is skipped while hidden; the marker only moves when it is visible.
            if (content.activeSelf)
            {
                SetUpPosition();
            }
        }

        private bool IsAnyFuelUsed()
        {
            // Only the first entry of BuildingsService.Hearths is consulted.
            return BuildingsService.Hearths.First().Value.IsAnySacrificeEffectEnabled();
        }

        private GoodsCategoryHUDSlot FindFuelSlot(List<GoodsCategoryHUDSlot> slots)
        {
            return slots.First(s => s.Category == fuelCategory);
        }

        private void EditorSetUp()
        {
            EnsureComponent(ref content, "Content");
        }
    }
}
