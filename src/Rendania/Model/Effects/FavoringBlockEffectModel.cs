/*
 * Blocks favoring while applied, registering the block under this asset's Name and removing that
 * entry on removal; it cannot be drawn while favoring is already blocked.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Favoring Block")]
	public class FavoringBlockEffectModel : EffectModel {
		public override bool IsPerk => true;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.EffectsService.BlockFavoring(Name);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.EffectsService.RemoveFavoringBlock(Name);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;

		public override bool HasImpactOn(BuildingModel building) => false;

		/// <summary>
		/// Refuses to be drawn while the effects service already reports favoring as blocked.
		/// </summary>
		protected override bool Fits() => base.Fits() && 
		                                  !SO.EffectsService.IsFavoringBlocked();
	}
}
