/*
 * Editor-created collector asset: profession, prefab, workplaces, recipes and storage capacity; it
 * yields the goods its recipes produce.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Collector")]
public class CollectorModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public Collector prefab;
	public WorkplaceModel[] workplaces;
	public CollectorRecipeModel[] recipes;
	public int storageCapacity = 10;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	/// <summary>
	/// Matches on each recipe's producedGood, so a collector with no recipes is a source of
	/// nothing.
	/// </summary>
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.producedGood.good == good);
}
}
