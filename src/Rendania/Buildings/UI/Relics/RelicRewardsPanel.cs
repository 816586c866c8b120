/*
 * Shows a relic's rewards in one of three layouts: choosable reward sets, a dynamic rewards panel,
 * or a plain row of effects once dynamic rewards are settled. For set rewards, the choice is
 * stored in State.pickedRewardsSet and reported through the callback given to SetUp. The picked
 * slot is tracked in currentSet so that only one checkmark shows.
 */
using Rendania.Model;
using Rendania.View.HUD;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Buildings.UI.Relics
{
    public class RelicRewardsPanel : GameMB
    {
        [Header("Dynamic Sizes")]
        [SerializeField] float regularHeight = 80;
        [SerializeField] float setsHeight = 130;

        [SerializeField] RectTransform rect;
        [SerializeField] GameObject setsParent;
        [SerializeField] GameObject regularParent;
        [SerializeField] RelicDynamicRewardsPanel dynamicPanel;

        [SerializeField] List<RelicRewardsSetSlot> sets;
        [SerializeField] List<EffectSlot> regularSlots;

        private RelicState State => relic.state;
        private Relic relic;
        private RelicRewardsSetSlot currentSet;
        private Action setPickedCallback;

        public void SetUp(Relic relic, Action setPickedCallback)
        {
            this.relic = relic;
            this.setPickedCallback = setPickedCallback;
            currentSet = null;
            SetUpContent();
            SetActive(true);
        }

        private void SetUpContent()
        {
            if (relic.model.hasDynamicRewards)
                SetUpDynamicRewards();
            else
                SetUpSets();
        }

        private void SetUpSets()
        {
            SwitchContent(dynamicOn: false, setsOn: true, regularOn: false);

            if (relic.IsInvestigationStarted())
                SetUpLockedSets();
            else
                SetUpActiveSets();
        }

        /// <summary>
        /// HideRest hides slots beyond the number of sets. ResetSets then restores the checkmark
        /// for a set already stored in state.
        /// </summary>
        private void SetUpActiveSets()
        {
            int i = 0;
            foreach (EffectsSet Set in relic.model.rewardsSets)
                this.GetOrCreate(sets, i).SetUpActive(Set, GetRewardsFor(i++), OnSetPicked);
            this.HideRest(sets, i);
            ResetSets();
        }

        private void SetUpLockedSets()
        {
            int i = 0;
            foreach (EffectsSet Set in relic.model.rewardsSets)
                this.GetOrCreate(sets, i).SetUpPicked(Set, GetRewardsFor(i++));
            this.HideRest(sets, i);
            ResetSets();
        }

        /// <summary>
        /// Maps the stored effect entries of one rewards set to effect models from MB.Settings. The
        /// mapping is lazy and runs when a slot enumerates it.
        /// </summary>
        private IEnumerable<EffectModel> GetRewardsFor(int index) => State.rewardsSets[index].Select(e => MB.Settings.GetEffect(e));

        /// <summary>
        /// Re-picking a stored set goes through OnSetPicked, so during setup it writes the same
        /// index back and also invokes setPickedCallback.
        /// </summary>
        private void ResetSets()
        {
            currentSet?.Unpick();
            currentSet = null;
            if (relic.AnySetPicked()) OnSetPicked(sets[State.pickedRewardsSet]);
        }

        private void OnSetPicked(RelicRewardsSetSlot slot)
        {
            // A repeated click on the already picked set returns here, so the callback is not
            // raised again.
            if (slot == currentSet) return;

            currentSet?.Unpick();
            currentSet = slot;
            currentSet.Pick();
            State.pickedRewardsSet = sets.IndexOf(slot);
            setPickedCallback();
        }

        /// <summary>
        /// A finished investigation shows the tier at currentDynamicReward, and reaching the last
        /// tier shows that tier. Otherwise the dynamic panel is shown and given this method as its
        /// callback, so it can call back in and switch to the regular row.
        /// </summary>
        private void SetUpDynamicRewards()
        {
            if (relic.IsInvestigationFinished())
            {
                SetUpEffects(regularSlots, relic.state.rewardsTiers[State.currentDynamicReward]);
                SwitchContent(dynamicOn: false, setsOn: false, regularOn: true);
            }
            else if (relic.IsLastDynamicRewardReached())
            {
                SetUpEffects(regularSlots, relic.state.rewardsTiers.Last());
                SwitchContent(dynamicOn: false, setsOn: false, regularOn: true);
            }
            else
            {
                dynamicPanel.SetUp(relic, SetUpDynamicRewards);
                SwitchContent(dynamicOn: true, setsOn: false, regularOn: false);
            }
        }

        private void SwitchContent(bool dynamicOn, bool setsOn, bool regularOn)
        {
            dynamicPanel.SetActive(dynamicOn);
            setsParent.SetActive(setsOn);
            regularParent.SetActive(regularOn);
            // Only the sets layout gets setsHeight. The dynamic and regular layouts both use
            // regularHeight.
            rect.SetHeight(setsOn ? setsHeight : regularHeight);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(rect, out rect);
            EnsureComponent(setsParent, out setsParent, "Sets");
            EnsureComponent(regularParent, out regularParent, "Regular");
            this.EnsureComponent(dynamicPanel, out dynamicPanel, "Dynamic");
            this.EnsureArray(sets, out sets, "Sets");
            this.EnsureArray(regularSlots, out regularSlots, "Regular");
        }
    }
}
