/*
 * Pairs a building footprint size with the effect prefab used for it.
 */
using Rendania.Controller.Buildings;
using UnityEngine;

namespace Rendania.WorldMap
{
  [System.Serializable]
  public class BuildingSizeAsset
  {
    public Vector2Int size;
    public BuildingSizeEffect prefab;
  }
}
