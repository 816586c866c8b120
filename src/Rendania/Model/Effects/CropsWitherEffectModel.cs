/*
 * Sends a one-shot crops-wither request through the game blackboard's subject when applied; it
 * defines no removal step and is not a perk.
 */
using Rendania.Buildings;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/CropsWither")]
	public class CropsWitherEffectModel : EffectModel {
		public override bool IsPerk => false;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			// Unit.Default carries no data; subscribers react to the signal alone.
			SO.GameBlackboardService.OnCropsWitherRequested.OnNext(Unit.Default);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
