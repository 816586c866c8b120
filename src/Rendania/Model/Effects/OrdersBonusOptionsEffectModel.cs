/*
 * Perk that adds amount to bonusOrdersOptions in the shared effects state on apply and subtracts
 * it on removal, so stacked instances sum.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Orders Bonus Options")]
public class OrdersBonusOptionsEffectModel : EffectModel
{
	public int amount = 1;
	public bool hideAmountText = true;

	public override bool IsPerk => true;
	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.bonusOrdersOptions += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.bonusOrdersOptions -= amount;
	}
	
	/// <summary>
	/// The amount text is hidden by default: with hideAmountText true this returns null, otherwise
	/// the plain number such as "1".
	/// </summary>
	public override string GetAmountText() => !hideAmountText ? amount.ToString() : null;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => GetAmountColor( amount, false );
	public override bool HasImpactOn( BuildingModel building ) => false;
}
}
