/*
 * Blocks consumption control while applied, registering the block under this asset's Name and
 * removing that same named entry on removal. It is offered only when meta perks enable consumption
 * control and no block is already in place.
 */
using Rendania.Buildings;
using Rendania.Services;
using Rendania.WorldMap;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Consumption Control Block")]
	public class ConsumptionControlBlockEffectModel : EffectModel {
		public override bool IsPerk => true;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.EffectsService.BlockConsumptionControl(Name);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.EffectsService.RemoveConsumptionControlBlock(Name);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;

		public override bool HasImpactOn(BuildingModel building) => false;

		/// <summary>
		/// Refuses to be drawn while the effects service already reports consumption control as
		/// blocked.
		/// </summary>
		protected override bool Fits() => base.Fits() && 
		                                  !SO.EffectsService.IsConsumptionControlBlocked();
		public override bool IsUnlocked() => base.IsUnlocked() && SO.MetaPerksService.IsConsumptionControlEnabled();
	}
}
