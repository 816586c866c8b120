/*
 * Fills the wiki's building list and shows a preview of the picked building. On every show,
 * SetUpSlots rebuilds the slots from settings, putting unlocked buildings first by name and then
 * locked ones by unlock level. EnsureAnyPick then selects the first slot if nothing is picked yet.
 * Picking a slot moves the highlight, and ShowPreviewFor chooses one of three preview components
 * by the model's runtime type. A building preview request from the blackboard, filtered through
 * WhenActive on activeMarker, calls RequestPopup and then picks that building's slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using UniRx;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiBuildingsPanel : WikiCategoryPanel
    {
        [SerializeField] GameObject activeMarker;
        [SerializeField] SimplePreview simplePreview;
        [SerializeField] InstitutionPreview institutionPreview;
        [SerializeField] WorkshopPreview workshopPreview;
        [SerializeField] List<WikiBuildingSlot> slots;

        WikiBuildingSlot currentSlot;
        Component currentPreview;

        protected override void OnStart()
        {
            // The subscription is tied to this component through AddTo, so its lifetime follows
            // the panel.
            PrepareForEvents();
            PreparePreviews();
        }

        void PrepareForEvents()
        {
            MB.BlackboardService.OnBuildingPreviewRequested
                .WhenActive(activeMarker)
                .Subscribe(ShowBuilding)
                .AddTo(this);
        }

        void PreparePreviews()
        {
            // The institution and workshop previews start inactive, and PickPanel activates them
            // on demand. The simple preview is left as it is in the scene.
            institutionPreview.SetActive(false);
            workshopPreview.SetActive(false);
        }

        void ShowBuilding(BuildingModel model)
        {
            RequestPopup();
            // GetSlotFor throws if no slot holds the model, so only buildings that SetUpSlots
            // listed can be shown this way.
            GetSlotFor(model).Pick();
        }

        protected override void OnShow()
        {
            SetUpSlots();
            EnsureAnyPick();
        }
        
        void EnsureAnyPick()
        {
            if (currentSlot == null) {
                // First throws on an empty list. After SetUpSlots, index 0 holds the first
                // unlocked building by name, or the lowest-level locked one if none are unlocked.
                Pick(slots.First());                
            }
        }

        /// <summary>
        /// Matches by reference equality on the model. LINQ First throws InvalidOperationException
        /// when nothing matches, for example for a building whose category is not on the HUD.
        /// </summary>
        WikiBuildingSlot GetSlotFor(BuildingModel building) => slots.First(ts => ts.Building == building);

        void SetUpSlots()
        {
            var index = 0;
            foreach (var b in GetBuildings()) {
                // Only buildings whose category is on the HUD get a slot. The index counts only
                // those, so HideRest receives exactly the number of slots in use.
                if (b.category.isOnHUD) {
                    this.GetOrCreate<WikiBuildingSlot>(slots, index++).SetUp(b, Pick);                    
                }
            }

            this.HideRest(slots, index);
        }

        /// <summary>
        /// Both queries are deferred and run against settings on every call. The unlock state is
        /// therefore read fresh each time the panel is shown.
        /// </summary>
        IEnumerable<BuildingModel> GetBuildings() {
            var unlocked = MB.Settings.Buildings
                .Where(IsUnlocked)
                .OrderBy(b => b.displayName.Text);

            var locked = MB.Settings.Buildings
                .Where(IsLocked)
                .OrderBy(GetUnlockLevel);

            return unlocked.Concat(locked);
        }

        bool IsLocked(BuildingModel building) => !MetaConditionsService.IsUnlocked(building);

        bool IsUnlocked(BuildingModel building) => MetaConditionsService.IsUnlocked(building);

        int GetUnlockLevel(BuildingModel building)
        {
            var level = MetaConditionsService.GetUnlockLevel(building);
            // Levels of zero or below become int.MaxValue, so those buildings sort after every
            // real level. For example, levels 3, 0 and 1 sort as 1, 3, 0, and OrderBy keeps ties
            // in their settings order.
            return level <= 0 ? int.MaxValue : level;
        }

        void Pick(WikiBuildingSlot slot)
        {
            // Picking the already-current slot returns early, so the highlight and preview are not
            // redone.
            if (slot == currentSlot) {
                return;
            }

            // The null-conditional covers the first pick, when nothing is highlighted yet.
            currentSlot?.Unhilight();

            currentSlot = slot;
            currentSlot.Highlight();

            ShowPreviewFor(currentSlot.Building);
        }

        void PickPanel(Component preview)
        {
            if (currentPreview == preview) {
                return;
            }

            // Deactivates the previously picked preview before activating the new one.
            // currentPreview is null until the first call.
            currentPreview?.SetActive(false);

            currentPreview = preview;
            currentPreview.SetActive(true);
        }

        void ShowPreviewFor(BuildingModel model)
        {
            // The first matching type pattern wins. Any model that is neither an InstitutionModel
            // nor a WorkshopModel falls to the simple preview.
            switch (model) {
                case InstitutionModel im:
                    institutionPreview.Show(im);
                    PickPanel(institutionPreview);
                    break;

                case WorkshopModel wm:
                    workshopPreview.Show(wm);
                    PickPanel(workshopPreview);
                    break;

                default:
                    simplePreview.Show(model);
                    PickPanel(simplePreview);
                    break;
            }
        }

        void EditorSetUp()
        {
            // Each preview is passed to EnsureComponent with its child path under Previews, and
            // the slot list is passed to EnsureArray.
            this.EnsureComponent(simplePreview, out simplePreview, "Previews/Simple");
            this.EnsureComponent(institutionPreview, out institutionPreview, "Previews/Institution");
            this.EnsureComponent(workshopPreview, out workshopPreview, "Previews/Workshop");

            this.EnsureArray(slots, out slots);
        }
    }
}
