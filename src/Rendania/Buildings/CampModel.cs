/*
 * Editor-created asset describing a camp: its workers' profession, prefab, workplaces, recipes,
 * range, storage size, and which goods it yields.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Camp")]
public class CampModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public Camp prefab;
	public WorkplaceModel[] workplaces;
	public CampRecipeModel[] recipes;
	public int maxDistance = 10;
	public int storageCapacity = 10;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	/// <summary>
	/// A camp counts as a source of a good when any recipe's referenced good matches it, so with no
	/// recipes it yields nothing.
	/// </summary>
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.refGood.good == good);
}
}
