/*
 * One-way effect that locks every building currently listed as essential in the meta state's
 * content, except buildings that were initially essential and buildings in exceptions. Each
 * remaining entry is resolved to a model through Settings, removed from the essential list by name
 * and then locked.
 */
using System.Linq;
using UnityEngine;
using Rendania.Buildings;
using Rendania.Services;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Lock Unlocked Essential Buildings")]
public class LockUnlockedEssentialBuildingsEffectModel : EffectModel
{
	public BuildingModel[] exceptions;

	public override bool IsPerk => false;

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		foreach( var item in SO.MetaStateService.Content.essentialBuildings )
		{
			BuildingModel model = Settings.GetBuilding( item );
			// A building is locked only when neither check excludes it; an empty exceptions array
			// excludes nothing.
			if( !model.initiallyEssential && !exceptions.Contains( model ) )
			{
				Lock( model );
			}
		}
	}

	private void Lock( BuildingModel model )
	{
		// Removal from the essential list happens before the lock, in that order, for each
		// building.
		SO.GameContentService.RemoveFromEssential( model.Name );
		SO.GameContentService.Lock( model );
	}

	public override string GetAmountText() => "";
	protected override Sprite GetDefaultIcon() => null;
	protected override Color GetTypeColor() => GetDefaultColor();
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
