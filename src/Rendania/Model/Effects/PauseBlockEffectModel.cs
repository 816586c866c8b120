/*
 * Perk that blocks pausing while active, adding a block under this effect's Name on apply and
 * removing the block with that same Name on removal. It shows no amount text and has its own
 * pause-block reward color.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Pause Block" )]
public class PauseBlockEffectModel : EffectModel
{
	public override bool IsPerk => true;

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.BlockPause( Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.RemovePauseBlock( Name );
	}

	public override string GetAmountText() => null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	public override bool HasImpactOn( BuildingModel building ) => false;
	protected override Color GetTypeColor() => Settings.RewardColorPauseBlock;
}

}
