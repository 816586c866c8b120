/*
 * Perk that adds a fractional amount to newcommersGoodsRate in the shared effects state on apply
 * and subtracts it on removal, so stacked instances sum.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Newcommers Goods Rate" )]
public class NewcommersGoodsRateEffectModel : EffectModel
{
	public float amount;
	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount as %";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.newcommersGoodsRate += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.newcommersGoodsRate -= amount;
	}

	/// <summary>
	/// The sign is dropped and a zero result renders as nothing before the percentage sign. This
	/// unsigned text is also what the description puts in {0}.
	/// </summary>
	public override string GetAmountText() => $"{amount.RoundToPerc():0;0;}{GetPercentageSign()}";
	public override float GetFloatAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, false );
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
