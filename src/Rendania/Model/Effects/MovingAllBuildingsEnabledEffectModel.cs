/*
 * Perk that enables moving for all buildings while active. It registers an enabler keyed by this
 * effect's Name on apply and removes that same key on removal, so both calls must see the same
 * Name. It has no amount text and uses the common positive reward color.
 */
using UnityEngine;
using Rendania.Buildings;
using Rendania.Model.Meta;
using Rendania.Services;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Moving All Buildings Enabled")]
public class MovingAllBuildingsEnabledEffectModel : EffectModel
{
	public override bool IsPerk => true;

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.EnableAllBuildingsMoving( Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.RemoveAllBuildingsMovingEnabler( Name );
	}

	public override string GetAmountText() => null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorCommonPositive;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
