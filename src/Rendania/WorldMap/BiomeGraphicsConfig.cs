/*
 * Holds the per-biome visual settings for world-map content: tree tint colours, the grass prefab,
 * and arrays of size-keyed prefabs for footprints and for building placed, finished and upgraded
 * effects.
 */
using Rendania.Controller.Buildings;
using UnityEngine;

namespace Rendania.WorldMap
{
  [CreateAssetMenu(menuName = "Rendania/WorldMap/Biom Graphics")]
  public class BiomeGraphicsConfig : SO
  {
    public Color defaultTreesColor;
    public Color highlightedTreesColor;
    public Color outOfRangeTreesColor;
    
    [Header("Prefabs")]
    public GameObject grassPrefab;
    public BuildingSizeAsset[] footprints;
    public BuildingSizeAsset[] buildingPlacedEffects;
    public BuildingSizeAsset[] buildingFinishedEffects;
    public BuildingSizeAsset[] buildingUpgradedEffects;
    /// <summary>
    /// Each of these three lengths defaults to 2 and pairs with the effects array of the same name
    /// above.
    /// </summary>
    public float buildingPlacedEffectsLenght = 2;
    public float buildingFinishedEffectsLenght = 2;
    public float buildingUpgradedEffectsLenght = 2;
  }
}
