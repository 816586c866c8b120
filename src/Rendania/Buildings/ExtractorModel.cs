using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
/// <summary>
/// An extractor counts as a source only of the good of its water model.
/// </summary>
[CreateAssetMenu(menuName = "Building/Extractor")]
public class ExtractorModel : UpgradableBuildingModel {
	public ProfessionModel profession;
	public Extractor prefab;
	public WorkplaceModel[] workplaces;

	[Header("Production")]
	public WaterModel water;
	public int producedAmount = 1;
	public float productionTime;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => profession;
	public override bool IsProductionBuilding => true;
	public override bool IsSourceOf(GoodModel good) => water.good == good;
}
}
