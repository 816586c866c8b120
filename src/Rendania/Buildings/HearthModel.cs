/*
 * Asset data for a hearth: its workers, the fire's maximum burning time and range, the needs it
 * can serve, and its sacrifice recipes and time.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Hearth")]
public class HearthModel : BuildingModel {
	public ProfessionModel profession;
	public Hearth prefab;
	public WorkplaceModel[] workplaces;

	[Header("Fire")]
	public float maxBurningTime;
	public float range;

	[Header("Needs")]
	public HearthNeedRecipeModel[] needsRecipes;

	[Header("Sacrifices")]
	public HearthSacrificeRecipe[] sacrificeRecipes;
	public float sacrificeTime;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	/// <summary>
	/// It has workplaces, yet it is not a production building here and is the source of no good.
	/// </summary>
	public override bool IsProductionBuilding => false;
	public override bool IsSourceOf(GoodModel good) => false;
}
}
