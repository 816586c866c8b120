/*
 * Adds amount to the global production rate bonus while applied and subtracts it on removal;
 * display text carries an explicit sign, while the description uses unsigned raw text.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Global Production Rate")]
	public class GlobalProductionRateEffectModel : EffectModel {
		public float amount;
		public override bool IsPerk => true;

		/// <summary>
		/// The description uses raw text, so a negative amount appears here without its minus sign.
		/// </summary>
		protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
		protected override string GetDescriptionInfo => "{0} - amount in %";

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.globalProductionRateBonus += amount;
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.globalProductionRateBonus -= amount;
		}

		/// <summary>
		/// "+0;-0;" prefixes + or - to the rounded digits, while the raw text below uses "0;0;"
		/// with no sign at all; zero shows only the percentage sign text in both.
		/// </summary>
		public override string GetAmountText() => amount.RoundToPerc().ToString("+0;-0;") + GetPercentageSign();
		public override string GetRawAmountText() => amount.RoundToPerc().ToString("0;0;") + GetPercentageSign();

		public override float GetFloatAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorProductionSpeed;

		/// <summary>
		/// Production buildings count, except FarmModel ones.
		/// </summary>
		public override bool HasImpactOn(BuildingModel building) => building.IsProductionBuilding && building is not FarmModel;
	}
}
