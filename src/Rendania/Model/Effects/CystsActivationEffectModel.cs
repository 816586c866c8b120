/*
 * Registers this asset's Name as a cysts activator with the blight service while applied and
 * unregisters that same name on removal, so each effect asset holds its own entry.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Cysts Activation")]
	public class CystsActivationEffectModel : EffectModel {
		public override bool IsPerk => true;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.BlightService.AddCystsActivator(Name);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			// Removal passes the same Name as OnApply so it finds the entry that was added.
			SO.BlightService.RemoveCystsActivator(Name, true);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
