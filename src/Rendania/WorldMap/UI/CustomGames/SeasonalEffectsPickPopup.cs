/*
 * Popup for choosing seasonal effects in custom mode. Show builds the list of available effects,
 * connects the search bar so filtered lists rebuild the slots, and awaits a result. Clicking a
 * slot adds or removes its effect in the picks list. Confirm completes the task with that list,
 * and hiding completes it with null.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.View;
using Rendania.View.Popups;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class SeasonalEffectsPickPopup : Popup
    {
        [SerializeField] private Button hideButton;
        [SerializeField] private Button confirmButton;
        [SerializeField] private SeasonalEffectsSearchBar searchBar;
        [SerializeField] private TMP_Text picksText;
        [SerializeField] private Rendania.View.GridLayout layout;

        [SerializeField] private List<SeasonalEffectsPickSlot> slots;


        private List<SeasonalEffect> all = new List<SeasonalEffect>();
        private int maxPicks;
        /// <summary>
        /// The caller's list, edited in place as slots are clicked and returned as is on Confirm.
        /// </summary>
        private List<SeasonalEffect> picks;
        /// <summary>
        /// Created on each Show and completed once by Confirm or Cancel.
        /// </summary>
        private UniTaskCompletionSource<List<SeasonalEffect>> task;


        protected override void Start()
        {
            StartButton();
            base.Start();
        }


        private void StartButton()
        {
            hideButton.AddCallback(Cancel);
            confirmButton.AddCallback(Confirm);
        }


        /// <summary>
        /// The order matters: the effects must exist before the search bar and the slots use them,
        /// and the task must exist before the popup becomes clickable.
        /// </summary>
        public async UniTask<List<SeasonalEffect>> Show(List<SeasonalEffect> picks, int maxPicks)
        {
            this.picks = picks;
            this.maxPicks = maxPicks;
            PrepareAllEffects();
            SetUpSearchBar();
            Rebuild(all);
            CreateTask();
            AnimateShow();
            return await task.Task;
        }


        private void CreateTask()
        {
            task = new UniTaskCompletionSource<List<SeasonalEffect>>();
        }


        private void PrepareAllEffects()
        {
            all = CreateEffects();
        }

        private void SetUpSearchBar()
        {
            searchBar.SetUp(all, Rebuild);
        }

        /// <summary>
        /// Simple effects come first, then conditional ones, both limited to custom mode. The
        /// stable descending sort then moves positive effects (true) ahead of negative ones and
        /// keeps that order inside each group.
        /// </summary>
        private List<SeasonalEffect> CreateEffects()
        {
            return Settings.simpleSeasonalEffects
                .Where(se => se.isInCustomMode)
                .Select(se => new SeasonalEffect(se.Name, SeasonEffectType.SimplePerk))
                .Concat(Settings.conditionalSeasonalEffects
                    .Where(ce => ce.isInCustomMode)
                    .Select(ce => new SeasonalEffect(ce.Name, SeasonEffectType.Conditional)))
                .OrderByDescending(se => Settings.GetSeasonalEffect(se.name).IsPositive)
                .ToList();
        }

        /// <summary>
        /// Used for the first build and as the search bar's callback, so filtering only changes
        /// which slots are shown, not the picks.
        /// </summary>
        private void Rebuild(List<SeasonalEffect> effects)
        {
            RebuildSlots(effects);
            UpdateConfirmButton();
        }

        private void RebuildSlots(List<SeasonalEffect> effects)
        {
            int i = 0;
            foreach(SeasonalEffect effect in effects)
            {
                // A slot's highlight comes from the current picks, so a filtered rebuild keeps the
                // marks of effects picked earlier.
                this.GetOrCreate(slots, i++).SetUp(effect, IsPicked(effect), OnSlotClicked);
            }

            // Passes the number of slots used so the slots after them are hidden.
            this.HideRest(slots, i);
            layout.Rebuild(slots);
        }

        /// <summary>
        /// Toggles the slot's highlight directly instead of rebuilding the whole grid.
        /// </summary>
        private void OnSlotClicked(SeasonalEffectsPickSlot slot)
        {
            if(IsPicked(slot.GetEffect()))
            {
                // Removes by name, so every entry with that name is dropped.
                picks.RemoveAll(se => se.name == slot.GetEffect().name);
                slot.Unpick();
            }
            else
            {
                picks.Add(slot.GetEffect());
                slot.Pick();
            }

            UpdateConfirmButton();
        }

        private bool IsPicked(SeasonalEffect model)
        {
            // Compares by name, so entries in the caller's list count as picked even when they are
            // different objects.
            return picks.Any(se => se.name == model.name);
        }

        private void UpdateConfirmButton()
        {
            // Confirm is enabled only while the pick count is within the limit: with maxPicks 3,
            // four picks disable it and zero picks is allowed.
            confirmButton.interactable = picks.Count <= maxPicks;
            picksText.text = GetText("WorldUI_SeasonalEffectsPickPopup_PickCounter", picks.Count, maxPicks);
        }


        private void Confirm()
        {
            // TrySetResult ignores later attempts, so only the first completion counts.
            task.TrySetResult(picks);
            Hide();
        }

        private void Cancel()
        {
            task.TrySetResult(null);
            Hide();
        }


        protected override GameObject GetMainParent()
        {
            return content.gameObject;
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureArray(slots, out slots);
            this.EnsureComponent(layout, out layout, "Content/ScrollView/Viewport/Content");
            this.EnsureComponent(hideButton, out hideButton, "Content/HideButton");
            this.EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
            this.EnsureComponent(searchBar, out searchBar, "Content/SearchBar");
            this.EnsureComponent(picksText, out picksText, "Content/PicksText");
        }
    }
}
