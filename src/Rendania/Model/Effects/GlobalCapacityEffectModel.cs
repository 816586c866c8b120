/*
 * Adds amount to the global bonus capacity shared through the state service while applied and
 * subtracts it on removal.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Global Capacity")]
	public class GlobalCapacityEffectModel : BaseAmountEffectModel {
		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.globalBonusCapacity += amount;
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.globalBonusCapacity -= amount;
		}

		/// <summary>
		/// Buildings with a profession count, except hearths and relics, which are left out even
		/// when they have one.
		/// </summary>
		public override bool HasImpactOn(BuildingModel building) => building.Profession != null && building is not HearthModel and not RelicModel;
	}
}
