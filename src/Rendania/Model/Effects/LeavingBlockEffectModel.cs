/*
 * Perk that registers a leaving block keyed by this effect's Name on apply and removes that same
 * key on removal. It has no amount text and uses the common negative reward color.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Leaving Block")]
public class LeavingBlockEffectModel : EffectModel
{
	public override bool IsPerk => true;

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.BlockLeaving( Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.RemoveLeavingBlock( Name );
	}

	public override string GetAmountText() => null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
