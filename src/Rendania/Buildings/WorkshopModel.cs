/*
 * Workshop asset data. The workshop counts as a source of a good whenever any of its recipes
 * produces that good.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Workshop")]
public class WorkshopModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public Workshop prefab;
	public WorkplaceModel[] workplaces;
	public WorkshopRecipeModel[] recipes;
	[AllowedNull] public BuildingRainpunkModel rainpunk;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.producedGood.good == good);
}
}
