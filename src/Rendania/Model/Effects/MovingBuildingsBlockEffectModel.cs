/*
 * Perk that blocks moving buildings while active. Apply adds a block under this effect's Name and
 * removal takes away the block under that same Name. It shows no amount text and uses the common
 * negative reward color.
 */
using UnityEngine;
using Rendania.Buildings;
using Rendania.Model.Meta;
using Rendania.Services;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Moving Buildings Block")]
public class MovingBuildingsBlockEffectModel : EffectModel
{
	public override bool IsPerk => true;

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.BlockBuildingsMoving( Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.RemoveBuildingsMovingBlock( Name );
	}

	public override string GetAmountText() => null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
