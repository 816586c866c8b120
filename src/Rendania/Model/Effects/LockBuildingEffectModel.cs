/*
 * One-way effect that locks a single building through the game content service when applied. Only
 * OnApply is overridden here, so removal runs whatever the base class does.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Lock Building")]
public class LockBuildingEffectModel : EffectModel
{
	public BuildingModel building;

	public override bool IsPerk => false;

	/// <summary>
	/// Uses the localization key with the building's display name, passing null when no building is
	/// assigned.
	/// </summary>
	protected override string FormatedDescription => GetText( description.key, building?.displayName );
	protected override string GetDescriptionInfo => "{0} - building name";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.GameContentService.Lock( building );
	}


	/// <summary>
	/// Returns an empty string rather than null.
	/// </summary>
	public override string GetAmountText() => "";
	protected override Sprite GetDefaultIcon() => building?.icon;
	protected override Color GetTypeColor() => Settings.RewardColorBuildings;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
