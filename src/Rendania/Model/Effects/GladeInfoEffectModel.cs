/*
 * Grants glade info under this asset's Name while applied and removes that entry on removal. It is
 * drawable only when dangerous glade info is already on and glade info is not yet granted.
 */
using Rendania.Buildings;
using Rendania.Services;
using Rendania.WorldMap;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Glade Info")]
	public class GladeInfoEffectModel : EffectModel {
		
		public override bool IsPerk => true;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.EffectsService.GrantGladeInfo(Name);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.EffectsService.RemoveGladeInfo(Name);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;
		public override bool HasImpactOn(BuildingModel building) => false;
		protected override Color GetTypeColor() => Settings.RewardColorGladeInfo;

		/// <summary>
		/// Both flags are read at draw time: DangerousGladeInfo true with GladeInfo false fits, and
		/// every other pair does not.
		/// </summary>
		protected override bool Fits() => base.Fits() && 
		                                  SO.EffectsService.DangerousGladeInfo.Value && 
		                                  !SO.EffectsService.GladeInfo.Value;
	}
}
