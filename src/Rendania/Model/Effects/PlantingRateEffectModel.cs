/*
 * Perk that adds a fractional amount to plantingSpeed in the shared effects state on apply and
 * subtracts it on removal. It reports farm models as the buildings it affects.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Planting Rate" )]
public class PlantingRateEffectModel : EffectModel
{
	public float amount;
	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount as %";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.plantingSpeed += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.plantingSpeed -= amount;
	}

	/// <summary>
	/// Two-section format: the sign is kept and a zero result shows "+0".
	/// </summary>
	public override string GetAmountText() => $"{amount.RoundToPerc():+0;-0}{GetPercentageSign()}";
	/// <summary>
	/// Negative results lose their sign and zero shows "0"; the description puts this text in {0}.
	/// </summary>
	public override string GetRawAmountText() => $"{amount.RoundToPerc():0;0}{GetPercentageSign()}";
	public override float GetFloatAmount() => amount;
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorProductionSpeed;
	public override bool HasImpactOn( BuildingModel building ) => building is FarmModel;
}

}
