/*
 * Effect that grants one wildcard pick through the effects service while it is applied, and takes
 * that pick back when it is removed.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
	// A wildcard: a pick of any blueprint still available (the wildcard popup).
	[CreateAssetMenu(menuName = "Rendania/Effects/Wildcard Pick")]
	public class WildcardPickEffectModel : EffectModel {
		public override bool IsPerk => false;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			// Apply adds 1 and remove subtracts 1, so applying and then removing the effect leaves
			// the service's count unchanged.
			SO.EffectsService.GrantWildcardPick(1);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.EffectsService.GrantWildcardPick(-1);
		}

		/// <summary>
		/// The effect has no amount, so there is no amount text to show.
		/// </summary>
		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(1);

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
