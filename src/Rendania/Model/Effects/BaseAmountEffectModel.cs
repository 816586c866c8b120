/*
 * Integer-amount perk: the amount text is signed (3 gives +3), the raw text is unsigned (-2 gives
 * 2), and zero gives an empty string in both.
 */
using UnityEngine;

namespace Rendania.Model.Effects {
	public abstract class BaseAmountEffectModel : BasePerkAmountEffectModel {
		public int amount;

		protected override string GetDescriptionInfo => "{0} - amount";

		public override string GetAmountText() => amount.ToString("+0;-0;");
		public override string GetRawAmountText() => amount.ToString("0;0;");
		public override int GetIntAmount() => amount;

		protected override Color GetTypeColor() => GetAmountColor(amount);
	}
}
