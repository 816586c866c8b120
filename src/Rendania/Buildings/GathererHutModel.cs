/*
 * Asset data for a gatherer hut: its prefab, profession, workplaces, recipes, reach and storage
 * capacity. The hut counts as a source of every good that one of its recipes yields.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Gatherer Hut")]
public class GathererHutModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public GathererHut prefab;
	public WorkplaceModel[] workplaces;
	public GathererHutRecipeModel[] recipes;
	public int maxDistance = 10;
	public int storageCapacity;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	/// <summary>
	/// True when any recipe's good matches the given good; an empty recipes array gives false.
	/// </summary>
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.refGood.good == good);
}
}
