/*
 * Swaps one building for another when applied: it announces the building being replaced, locks it,
 * then unlocks the new one. The description's {0} and {1} take the old and new display names, and
 * the icon is the new building's.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Replace Building")]
public class ReplaceBuildingEffectModel : BaseBuildingEffectModel
{
	public BuildingModel toReplace;
	public bool showBlueprintTooltip = true;

	public override bool IsPerk => false;

	protected override string FormatedDescription => TryFormat( description.Text, toReplace.displayName.Text, building.displayName.Text );
	protected override string GetDescriptionInfo => "{0} - replaced building name, {1} - new building name";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.GameContentService.OnBuildingReplecing.OnNext( toReplace );
		SO.GameContentService.Lock( toReplace );
		SO.GameContentService.Unlock( building );
	}

	public override string GetAmountText() => "";
	protected override Sprite GetDefaultIcon() => building.icon;
	protected override Color GetTypeColor() => Settings.RewardColorBuildings;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
