/*
 * Base for effects with no amount: not a perk, no amount text, the override icon, the default
 * color, and no impact on any building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
	public abstract class BaseSimpleEffectModel : EffectModel {
		public override bool IsPerk => false;

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetDefaultColor();

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
