/*
 * Adds amount to the shared engines blight rate on apply and subtracts it on remove, with amount
 * handling inherited from BaseRateAmountEffectModel.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Engines Blight Rate")]
	public class EnginesBlightRateEffectModel : BaseRateAmountEffectModel {
		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.enginesBlightRate += amount;
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.enginesBlightRate -= amount;
		}

		/// <summary>
		/// Any building other than a workshop, or a workshop whose rainpunk is null, reports no
		/// impact.
		/// </summary>
		public override bool HasImpactOn(BuildingModel building) => building is WorkshopModel workshop && workshop.rainpunk != null;

	}
}
