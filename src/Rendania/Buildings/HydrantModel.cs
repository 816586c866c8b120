/*
 * Asset for a hydrant: its prefab and whether picking it opens a panel. It has no profession,
 * produces nothing and is the source of no good.
 */
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Hydrant")]
public class HydrantModel : BuildingModel {
	private const string CategoryHydrant = "Hydrant";

	[Header("Prefab")]
	public Hydrant prefab;
	public bool showPanel;
	public override Building Prefab => prefab;
	public override ProfessionModel Profession => null;
	public override bool IsProductionBuilding => false;
	public override bool IsSourceOf (GoodModel good) => false;
}
}
