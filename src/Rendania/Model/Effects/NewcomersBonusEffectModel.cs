/*
 * Perk that hands a newcomers bonus of amount to the effects service on apply and the negated
 * amount on removal, so the two calls cancel. The inspector range allows values from -5 up to 5,
 * negatives included.
 */
using UnityEngine;
using Rendania.Characters.Villagers;
using Rendania.Buildings;
using Newtonsoft.Json;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Newcomers Bonus" )]
public class NewcomersBonusEffectModel : EffectModel
{
	public override bool IsPerk => true;

	[Range( -5, 5 )]
	public int amount = 1;

	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantNewcomersBonus( amount );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantNewcomersBonus( -amount );
	}

	/// <summary>
	/// Signed text, empty at zero: 3 gives "+3" and -2 gives "-2".
	/// </summary>
	public override string GetAmountText() => $"{amount:+0;-0;}";
	/// <summary>
	/// Unsigned text for the description: -2 gives "2".
	/// </summary>
	public override string GetRawAmountText() => $"{amount:0;0;}";
	public override int GetIntAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorNewcomersRaceBonus;
	public override bool HasImpactOn( BuildingModel building ) => false;
}
}
