/*
 * Perk that changes the production rate of the building it inherits from its base class. It sends
 * that building's Name with amount on apply and with -amount on removal, so the two calls cancel.
 * Only that same building counts as affected, and the building's icon serves as the default icon.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Production Rate")]
public class ProductionRateEffectModel : BaseBuildingEffectModel
{
	public float amount;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, building.displayName.Text, GetRawAmountText() );
	protected override string GetDescriptionInfo => "{0} - building name, {1} - amount in %";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantBuildingProductionRate( building.Name, amount );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.EffectsService.GrantBuildingProductionRate( building.Name, -amount );
	}

	/// <summary>
	/// Signed percent text that is empty at zero, while the raw version below drops the sign; the
	/// description puts the raw text in {1}.
	/// </summary>
	public override string GetAmountText() => $"{amount.RoundToPerc():+0;-0;}{GetPercentageSign()}";
	public override string GetRawAmountText() => $"{amount.RoundToPerc():0;0;}{GetPercentageSign()}";
	public override float GetFloatAmount() => amount;
	protected override Sprite GetDefaultIcon() => building.icon;
	protected override Color GetTypeColor() => Settings.RewardColorProductionSpeed;
	/// <summary>
	/// this.building is the configured field, which the parameter of the same name shadows.
	/// </summary>
	public override bool HasImpactOn( BuildingModel building ) => this.building == building;
}

}
