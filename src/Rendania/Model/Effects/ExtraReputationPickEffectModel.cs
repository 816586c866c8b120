/*
 * Either grants a wild reputation pick or, when remove is set, takes away a pick charge; one asset
 * does one of the two, and there is no removal step.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Extra Reputation Pick")]
	public class ExtraReputationPickEffectModel : EffectModel {
		public bool remove;

		public override bool IsPerk => false;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			// The early return keeps a removing asset from also granting a wild pick.
			if (remove) {
				SO.ReputationRewardsService.RemovePickCharge();
				return;
			}
			SO.ReputationRewardsService.GrantWildPick();
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		/// <summary>
		/// Passes -1 or +1 only to pick the colour side, not as a real amount.
		/// </summary>
		protected override Color GetTypeColor() => GetAmountColor(remove ? -1 : 1);

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
