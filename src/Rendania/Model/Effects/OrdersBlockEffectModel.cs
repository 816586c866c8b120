/*
 * Perk that blocks orders while active, adding a block keyed by this effect's Name on apply and
 * removing that same key on removal. It has no amount text and uses the common negative reward
 * color.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Orders Block" )]
public class OrdersBlockEffectModel : EffectModel
{

	public override bool IsPerk => true;
	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.BlockOrders( Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.RemoveOrdersBlock( Name );
	}

	public override string GetAmountText() => null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorCommonNegative;
	public override bool HasImpactOn( BuildingModel building ) => false;
}
}
