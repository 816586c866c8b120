/*
 * Asset for a building's rainpunk setup: its water, unlock price and engines.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.Serialization;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Building/Rainpunk Module")]
public class BuildingRainpunkModel : SO {
  public WaterModel water;
  public GoodRef unlockPrice;
  public RainpunkEngineModel[] engines;
}
}
