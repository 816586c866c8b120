/*
 * Perk that grants extra capacity to one house type. Apply passes amount for house to the effects
 * service and removal passes -amount, so the two calls cancel. The description fills {0} with the
 * raw amount text and {1} with the house's display name.
 */
using UnityEngine;
using Rendania.Buildings;
using Rendania.Model.Meta;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Houses Bonus Capacity")]
public class HousesBonusCapacityEffectModel : EffectModel
{
	public HouseModel house;
	public int amount = 1;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText(), house.displayName );
	protected override string GetDescriptionInfo => "{0} - amount, {1} - house name";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantHousesCapacity( amount, house );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantHousesCapacity( -amount, house );
	}

	public override string GetAmountText() => amount.ToString();
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, false );

	/// <summary>
	/// Only the configured house model counts as affected.
	/// </summary>
	public override bool HasImpactOn( BuildingModel building ) => building == house;
}

}
