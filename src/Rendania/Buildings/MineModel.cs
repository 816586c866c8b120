/*
 * Asset data for a mine: its profession, prefab, workplaces and recipes. The mine counts as a
 * source of each good that a recipe produces.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Mine")]
public class MineModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public Mine prefab;
	public WorkplaceModel[] workplaces;
	public MineRecipeModel[] recipes;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.producedGood.good == good);
}
}
