/*
 * Fills a finished-order card: Show stores the order state and model, writes the display name,
 * lays out the reward effects for that state plus the separate reputation reward, and only then
 * activates the object.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.Orders;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Orders
{
    public class OrderCompletedSlot : GameMB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private EffectSlot reputationReward;
        [SerializeField] private List<EffectSlot> rewards;

        private OrderModel model;
        private OrderState state;

        public void Show(OrderState state, OrderModel model)
        {
            this.state = state;
            this.model = model;

            SetUpTexts();
            SetUpRewards();

            SetActive(true);
        }


        private void SetUpTexts()
        {
            nameText.text = model.displayName.Text;
        }

        private void SetUpRewards()
        {
            // GetRewards receives the state rather than only the model, and the reputation reward
            // goes to its own slot, apart from this list.
            SetUpEffects(rewards, model.GetRewards(state));
            reputationReward.SetUp(model.reputationReward);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(reputationReward, out reputationReward, "RewardSlot");

            this.EnsureArray(rewards, out rewards, "Rewards");
        }
    }
}
