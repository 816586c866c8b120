/*
 * Asset data for a blight post: its profession, prefab, workplaces, recipes and base cyst burning
 * time, which BlightPost passes through the effects service.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Blight Post")]
public class BlightPostModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public BlightPost prefab;
	public WorkplaceModel[] workplaces;
	public BlightPostRecipeModel[] recipes;
	public float cystBurningTime = 10f;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	/// <summary>
	/// The post counts as a source of a good when any of its recipes produces that good.
	/// </summary>
	public override bool IsSourceOf(GoodModel good) => recipes.Any(r => r.producedGood.good == good);
}
}
