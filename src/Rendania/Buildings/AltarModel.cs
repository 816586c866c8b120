/*
 * Asset data for an altar: it names its prefab, has no profession, is no production building and
 * is the source of no good.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Altar")]
public class AltarModel : BuildingModel {
	public Altar prefab;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => null;
	public override bool IsProductionBuilding => false;
	public override bool IsSourceOf(GoodModel good) => false;
}
}
