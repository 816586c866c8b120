/*
 * Perk with a fractional rate. Both texts convert it with RoundToPerc and append the percentage
 * sign; the amount text is signed and the raw one is not, and a rounded zero leaves only the sign.
 */
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	public abstract class BaseRateAmountEffectModel : BasePerkAmountEffectModel {
		public float amount;

		protected override string GetDescriptionInfo => "{0} - amount in %";

		public override string GetAmountText() => amount.RoundToPerc().ToString("+0;-0;") + GetPercentageSign();
		public override string GetRawAmountText() => amount.RoundToPerc().ToString("0;0;") + GetPercentageSign();
		public override float GetFloatAmount() => amount;

		protected override Color GetTypeColor() => GetAmountColor(amount);
	}
}
