/*
 * Perk that shifts the shared leavingRate by a fractional amount, adding it on apply and
 * subtracting it on removal. The default of -0.10 lowers the rate. Both texts are built from
 * amount.RoundToPerc() followed by the percentage sign.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Leaving Rate" )]
public class LeavingRateEffectModel : EffectModel
{
	public float amount = -.10f;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount in %";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.leavingRate += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.leavingRate -= amount;
	}

	/// <summary>
	/// Default formatting keeps the minus sign of a negative amount, unlike the raw text below.
	/// </summary>
	public override string GetAmountText() => $"{amount.RoundToPerc()}{GetPercentageSign()}";
	/// <summary>
	/// The sign is dropped and a zero result renders as nothing before the percentage sign; the
	/// description puts this text in {0}.
	/// </summary>
	public override string GetRawAmountText() => $"{amount.RoundToPerc():0;0;}{GetPercentageSign()}";
	public override float GetFloatAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, true );
	public override bool HasImpactOn( BuildingModel building ) => false;
}
}
