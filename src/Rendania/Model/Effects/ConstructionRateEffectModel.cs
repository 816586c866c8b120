/*
 * Adds amount to the shared constructionSpeed value in the state service on apply and subtracts it
 * on remove, so several such effects stack by plain addition.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Construction Speed")]
	public class ConstructionRateEffectModel : EffectModel {
		public float amount;
		public override bool IsPerk => true;

		protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());
		protected override string GetDescriptionInfo => "{0} - amount as %";

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.constructionSpeed += amount;
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.constructionSpeed -= amount;
		}

		/// <summary>
		/// As in the construction cost effect, "0;0;" makes negatives lose their minus sign and
		/// turns zero into an empty string.
		/// </summary>
		public override string GetAmountText() => amount.RoundToPerc().ToString("0;0;") + GetPercentageSign();

		public override float GetFloatAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(amount);

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
