/*
 * Unlocks its building when applied, whatever the context. The description receives the building's
 * display name as {0}, the icon defaults to the building's icon, and the color is the buildings
 * reward color.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Building")]
public class BuildingEffectModel : BaseBuildingEffectModel
{
	public bool showBlueprintTooltip = true;

	public override bool IsPerk => false;

	protected override string FormatedDescription => TryFormat( description.Text, building.displayName.Text );
	protected override string GetDescriptionInfo => "{0} - building name";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.GameContentService.Unlock( building );
	}

	/// <summary>
	/// Returns an empty string rather than null, unlike the simple effects.
	/// </summary>
	public override string GetAmountText() => "";
	protected override Sprite GetDefaultIcon() => building.icon;
	protected override Color GetTypeColor() => Settings.RewardColorBuildings;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
