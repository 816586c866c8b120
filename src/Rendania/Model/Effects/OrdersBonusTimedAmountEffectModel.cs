/*
 * Perk that adds amount to bonusTimedOrdersAmount in the shared effects state on apply and
 * subtracts it on removal. It is offered only when timed orders are enabled in the meta perks.
 */
using UnityEngine;
using Rendania.Buildings;
using Newtonsoft.Json;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Orders Bonus Timed Amount" )]
public class OrdersBonusTimedAmountEffectModel : EffectModel
{
	public int amount = 1;
	public bool hideAmountText = true;

	public override bool IsPerk => true;

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.bonusTimedOrdersAmount += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.bonusTimedOrdersAmount -= amount;
	}

	public override string GetAmountText() => !hideAmountText ? amount.ToString() : null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, false );
	public override bool HasImpactOn( BuildingModel building ) => false;
	/// <summary>
	/// Both the base unlock check and the meta perk flag must hold; the base check runs first and
	/// short-circuits the flag read.
	/// </summary>
	public override bool IsUnlocked() => base.IsUnlocked() && SO.MetaStateService.Perks.timedOrdersEnabled;
}

}
