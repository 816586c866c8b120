using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	public abstract class BaseRateAmountEffectModel : EffectModel {
		public float amount;
		public override bool IsPerk => true;

		protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
		protected override string GetDescriptionInfo => "{0} - amount in %";

		public override string GetAmountText() => amount.RoundToPerc().ToString("+0;-0;") + GetPercentageSign();
		public override string GetRawAmountText() => amount.RoundToPerc().ToString("0;0;") + GetPercentageSign();
		public override float GetFloatAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(amount);
	}
}
