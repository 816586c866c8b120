/*
 * Applying adds amount reputation points, tagged as coming from an order, whatever the context; no
 * removal step is defined here. The description gets the amount as {0}, the amount text is signed
 * with zero shown empty, and the color comes from GetAmountColor of the amount.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects {
	// The reputation an order brings when it is completed (OrderModel.reputationReward).
	[CreateAssetMenu(menuName = "Rendania/Effects/Reputation")]
	public class ReputationEffectModel : EffectModel {
		public int amount;

		public override bool IsPerk => false;

		protected override string FormatedDescription => TryFormat(description.Text, amount);

		protected override void OnApply(EffectContextType contextType, int contextId)
			=> SO.ReputationService.AddReputationPoints(amount, ReputationChangeSource.Order);

		public override string GetAmountText() => amount.ToString("+0;-0;");

		public override int GetIntAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(amount);

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
