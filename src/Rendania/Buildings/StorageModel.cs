/*
 * Describes a storage building type: it has no profession, is not a production building, is no
 * source of any good, and sets its cyst count.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Storage")]
public class StorageModel : BuildingModel {
  const string CategoryStorage = "Storage";
  
  public int cystsAmount;

  public Storage prefab;

  public override Building Prefab => prefab;

  public override Rendania.Model.ProfessionModel Profession => null;

  public override bool IsProductionBuilding => false;

  public override bool IsSourceOf(Rendania.Model.GoodModel good) => false;
}
}
