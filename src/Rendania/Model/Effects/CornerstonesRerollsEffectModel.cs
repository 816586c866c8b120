/*
 * Grants extra cornerstone rerolls by adding amount to a gameplay counter in the state service,
 * and subtracts the same amount on removal. It counts as unlocked only when the meta perk for
 * reputation reward rerolls is enabled.
 */
using Rendania.Buildings;
using Rendania.Model.Meta;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Cornerstones Rerolls")]
	public class CornerstonesRerollsEffectModel : EffectModel {
		public int amount = 1;

		public override bool IsPerk => true;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.StateService.Gameplay.cornerstonesRerollsLeft += amount;
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			// Subtracts the full amount regardless of how many rerolls are left at that moment.
			SO.StateService.Gameplay.cornerstonesRerollsLeft -= amount;
		}

		public override string GetAmountText() => amount.ToString();

		public override int GetIntAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(amount);

		public override bool HasImpactOn(BuildingModel building) => false;

		public override bool IsUnlocked() => base.IsUnlocked() && SO.MetaStateService.Perks.reputationRewardsRerollEnabled;
	}
}
