/*
 * Editor-created farm asset: profession, prefab, workplaces, recipes, storage, range and the
 * plowing, planting and harvesting times.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Farm")]
public class FarmModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public Farm prefab;
	public WorkplaceModel[] workplaces;
	public FarmRecipeModel[] recipes;
	public int storageCapacity;
	public int maxDistance;
	/// <summary>
	/// Passed to the production multiplier only when a harvested field is plowed.
	/// </summary>
	public float plowingExtraProductionChance;
	public float plowingTime;
	public float plantingTime;
	public float harvestingTime;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	/// <summary>
	/// Matches on each recipe's producedGood; a farm without recipes yields nothing.
	/// </summary>
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.producedGood.good == good);
}
}
