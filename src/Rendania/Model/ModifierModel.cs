/*
 * Asset data for a world map modifier: flags for custom mode, early effect and demo, the effect
 * and prefab it carries, an influence reward, biomes to exclude nearby, attracted factions and
 * meta currency rewards.
 */
using Rendania.WorldMap;
using Rendania.WorldMap.Controllers;
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/WorldMap/Modifier")]
  public class ModifierModel : SO
  {
    public bool inCustomMode = true;
    public bool isEarlyEffect;
    public bool isInDemo;
    public EffectModel effect;
    public GameObject prefab;
    public int influenceReward;
    public BiomeModel[] excludeNearBiomes;
    public FactionBehaviour[] attractedFactions;
    public MetaCurrencyRef[] rewards;
  }
}
