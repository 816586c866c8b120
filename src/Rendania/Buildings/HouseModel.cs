/*
 * Asset defining a house: capacity, level, decoration radius, accepted races, served needs, blight
 * cysts and prefab. It has no profession, is not a production building and is the source of no
 * good.
 */
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/House")]
public class HouseModel : BuildingModel {
	private const string CategoryHouse = "House";

	public int cystsAmount = 3;
	public int housingPlaces;
	public int level;
	public float decorationsRadius = 5.5f;

	public RaceModel[] housingRaces;
	public NeedModel[] servedNeeds;

	public House prefab;

	public override Building Prefab => prefab;
	public override ProfessionModel Profession => null;
	public override bool IsProductionBuilding => false;
	public override string Description => GetText(description.key, GetRuntimeHousingPlaces());
	/// <summary>
	/// While a game runs, the description shows capacity after effects; otherwise it shows the raw
	/// housingPlaces field.
	/// </summary>
	int GetRuntimeHousingPlaces () {
		if (IsGameActive) {
			return SO.EffectsService.GetHouseCapacity(this);
		} else {
			return housingPlaces;
		}
	}

	public override bool IsSourceOf (GoodModel good) => false;
}
}
