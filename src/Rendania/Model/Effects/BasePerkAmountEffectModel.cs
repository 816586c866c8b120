using UnityEngine;

namespace Rendania.Model.Effects {
	// A perk with an amount, which its description shows.
	public abstract class BasePerkAmountEffectModel : EffectModel {
		public override bool IsPerk => true;

		/// <summary>
		/// Description text with {0} filled with the raw amount.
		/// </summary>
		protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());

		/// <summary>
		/// The icon is always the override icon.
		/// </summary>
		protected override Sprite GetDefaultIcon() => overrideIcon;
	}
}
