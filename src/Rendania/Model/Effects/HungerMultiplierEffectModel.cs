/*
 * Perk that adds its flat amount to the shared hungerMultiplier in the state service's effects on
 * apply and takes the same amount back on removal. Several such perks therefore stack by simple
 * addition, and the order in which they are removed does not change the final value.
 */
using UnityEngine;
using Rendania.Buildings;
using Newtonsoft.Json;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Hunger Multiplier")]
public class HungerMultiplierEffectModel : EffectModel
{
	[Tooltip( "Flat amount. Stacks. Capped at 1." )]
	public int amount = 1;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.hungerMultiplier += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.hungerMultiplier -= amount;
	}

	/// <summary>
	/// Signed text with zero shown as empty: 1 gives "+1" and -1 gives "-1".
	/// </summary>
	public override string GetAmountText() => $"{amount:+0;-0;}";
	/// <summary>
	/// Unsigned version used by the description: -1 gives "1".
	/// </summary>
	public override string GetRawAmountText() => $"{amount:0;0;}";
	public override int GetIntAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, true );
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
