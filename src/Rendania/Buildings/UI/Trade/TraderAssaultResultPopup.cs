/*
 * Shows the outcome of an assault on a trader: goods and effects gained, consequence effects and
 * the number of villagers killed. It opens when a result is posted to the blackboard, fills its
 * slot lists from that result, and closes on the hide button.
 */
using Rendania.Model;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.View.HUD;
using Rendania.View.Popups;
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Trade
{
    public class TraderAssaultResultPopup : Popup
    {
        [SerializeField] private Button hideButton = default;

        [SerializeField] private TMP_Text villagersKileldCounter;
        [SerializeField] private List<GoodSlot> gainedGoodsSlots;

        [SerializeField] private List<EffectSlot> gainedRewardsSlots;
        [SerializeField] private List<EffectSlot> effectsRewardSlots;

        /// <summary>
        /// Holds the result from the last request. The SetUp methods read it during Show.
        /// </summary>
        private TraderAssaultResult result;

        protected override void Start()
        {
            StartButtons();
            PrepareForEvents();

            base.Start();
        }

        private void StartButtons()
        {
            hideButton.OnClickAsObservable().Subscribe(_ => Hide()).AddTo(this);
        }

        private void PrepareForEvents()
        {
            GameMB.GameBlackboardService.TraderAssaultResultPopupRequested.Subscribe(Show).AddTo(this);
        }

        private void Show(TraderAssaultResult result)
        {
            // Has to be stored first, because each SetUp step that follows reads from this field.
            this.result = result;

            SetUpGains();
            SetUpEffects();
            SetUpVillagersKilled();

            AnimateShow();
        }

        private void SetUpGains()
        {
            SetUpGoods(gainedGoodsSlots, result.goods);
            // Stolen effects are shown next to the gained goods, in the gains slots.
            SetUpEffects(gainedRewardsSlots, result.stolenEffects, false);
        }

        private void SetUpEffects()
        {
            // Calls the inherited three-argument overload with the consequence effects. This
            // parameterless method is a separate overload of the same name.
            SetUpEffects(effectsRewardSlots, result.consequences, false);
        }

        private void SetUpVillagersKilled()
        {
            villagersKileldCounter.text = result.villagersKilled.ToString();
        }

        protected override GameObject GetMainParent()
        {
            return content.gameObject;
        }

        protected override void EditorSetUp()
        {
            this.EnsureComponent(hideButton, out hideButton, "Content/CancelButton");

            this.EnsureComponent(villagersKileldCounter, out villagersKileldCounter, "Content/VillagersKilledSlot/Counter/Text");

            // Goods slots and reward slots are both gathered from Content/GainsSlots, while
            // consequence slots come from Content/CostSlots.
            this.EnsureArray(gainedGoodsSlots, out gainedGoodsSlots, "Content/GainsSlots");
            this.EnsureArray(gainedRewardsSlots, out gainedRewardsSlots, "Content/GainsSlots");

            this.EnsureArray(effectsRewardSlots, out effectsRewardSlots, "Content/CostSlots");

            base.EditorSetUp();
        }
    }
}
