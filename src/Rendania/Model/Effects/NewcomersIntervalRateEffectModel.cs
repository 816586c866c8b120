/*
 * Perk that adds a fractional amount to newcomersIntervalRate in the shared effects state on apply
 * and subtracts it on removal. Its description uses the signed text below, not a raw variant.
 */
using UnityEngine;
using Rendania.Characters.Villagers;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Newcomers Interval Rate" )]
public class NewcomersIntervalRateEffectModel : EffectModel
{
	public float amount;
	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount as %";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.newcomersIntervalRate += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.newcomersIntervalRate -= amount;
	}

	/// <summary>
	/// This format has only two sections, so a zero result falls back to the positive section and
	/// shows "+0" instead of being empty.
	/// </summary>
	public override string GetAmountText() => $"{amount.RoundToPerc():+0;-0}{GetPercentageSign()}";
	public override float GetFloatAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, false );
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
