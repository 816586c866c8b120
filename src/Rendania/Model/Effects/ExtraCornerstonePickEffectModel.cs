/*
 * Grants an extra cornerstone pick for the configured year through the cornerstones service when
 * applied; it is not a perk and defines no removal step.
 */
using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.Services;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Extra Cornerstone Pick")]
	public class ExtraCornerstonePickEffectModel : EffectModel {
		/// <summary>
		/// Passed as is to GrantExtraPick; defaults to 1.
		/// </summary>
		public int year = 1;

		public override bool IsPerk => false;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.CornerstonesService.GrantExtraPick(year);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorCommonPositive;

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
