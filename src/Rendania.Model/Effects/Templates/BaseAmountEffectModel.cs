using UnityEngine;

namespace Rendania.Model.Effects {
	public abstract class BaseAmountEffectModel : EffectModel {
		public int amount;
		public override bool IsPerk => true;

		protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
		protected override string GetDescriptionInfo => "{0} - amount";

		public override string GetAmountText() => amount.ToString("+0;-0;");
		public override string GetRawAmountText() => amount.ToString("0;0;");
		public override int GetIntAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(amount);
	}
}
