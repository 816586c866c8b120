/*
 * Configuration asset for a rain catcher building. It holds the prefab, profession, workplaces,
 * per-season waters and production amount and time, and feeds these to the building base class
 * through its overrides.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Rain Catcher")]
public class RainCatcherModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public RainCatcher prefab;
	public WorkplaceModel[] workplaces;
	[Tooltip("The water the rain brings in each season, in the seasons' order (drizzle, clearance, storm).")]
	public WaterModel[] waters;
	public int producedAmount = 1;
	public float productionTime = 10f;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	/// <summary>
	/// A good counts as sourced here when any entry of waters carries it, so an empty waters array
	/// yields false.
	/// </summary>
	public override bool IsSourceOf(GoodModel good) => waters.Any(w => w.good == good);
}
}
