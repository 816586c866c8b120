/*
 * Perk that raises capacity for every house at once through the effects service. It adds amount on
 * apply and the negated amount on removal, so the two calls cancel. Unlike the single-house
 * variant, it reports any house model as affected.
 */
using UnityEngine;
using Rendania.Buildings;
using Rendania.Model.Meta;
using Rendania.Services;
using Newtonsoft.Json;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Houses Global Bonus Capacity")]
public class HousesGlobalBonusCapacityEffectModel : EffectModel
{
	public int amount = 1;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount";


	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantGlobalHousesCapacity( amount );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantGlobalHousesCapacity( -amount );
	}

	public override string GetAmountText() => amount.ToString();
	/// <summary>
	/// Drops the sign and shows nothing for zero: -2 gives "2" and 0 gives an empty string.
	/// </summary>
	public override string GetRawAmountText() => $"{amount:0;0;}";
	public override int GetIntAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, false );
	public override bool HasImpactOn( BuildingModel building ) => building is HouseModel;
}

}
