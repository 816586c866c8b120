/*
 * Blocks dangerous glades info while applied, registering the block under this asset's Name and
 * removing it by the same name. It is drawable only while the GladeInfo flag is false.
 */
using Rendania.Buildings;
using Rendania.Services;
using Rendania.WorldMap;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Dangerous Glades Info Block")]
	public class DangerousGladesInfoBlockEffectModel : EffectModel {
		public override bool IsPerk => true;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.EffectsService.BlockDangerousGladesInfo(Name);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.EffectsService.RemoveDangerousGladeInfoBlock(Name);
		}

		public override string GetAmountText() => null;

		protected override Sprite GetDefaultIcon() => overrideIcon;
		public override bool HasImpactOn(BuildingModel building) => false;
		protected override Color GetTypeColor() => Settings.RewardColorExplosion;

		/// <summary>
		/// Reads GladeInfo rather than DangerousGladeInfo; while GladeInfo is true this block
		/// cannot be drawn.
		/// </summary>
		protected override bool Fits() => base.Fits() && !SO.EffectsService.GladeInfo.Value;
	}
}
