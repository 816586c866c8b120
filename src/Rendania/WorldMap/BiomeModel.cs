/*
 * Describes one biome as a Unity asset: its texts, world-map visuals, maps, configs, glade object
 * containers and effects. Two query methods flatten the nested containers into distinct lists of
 * goods. Deposit goods come from the glade deposits and ore deposits. Tree goods come from the
 * map's natural resource rules.
 */
using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Configs;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;

namespace Rendania.WorldMap
{
  [CreateAssetMenu(menuName = "Rendania/WorldMap/Biom")]
  public class BiomeModel : SO
  {
    public LocaText displayName;
    public LocaText description;
    public bool canHaveModifier = true;

    [Header("Content Texts")]
    public LocaText soilGrade;
    public LocaText size;

    [Header("Meta Progress")]
    public bool haseBaseReward = true;
    public bool haseNearbyReward = true;
    public float reputationToExpWinRatio = 10f;
    public float reputationToExpLooseRatio = 10f;
    public int expForLooseWithoutPoints = 5;

    [Header("World Map")]
    public bool isTutorialBiome;
    public bool canBePicked;
    public bool canBePickedInDemo;
    public Material material;
    public GameObject[] fields;
    [AllowedNull]
    public GameObject biomeVFX;
    public Sprite icon;
    public LocaText townName;
    public LocaText townDescription;
    
    [Header("Content")]
    public MapData[] maps;
    public OreModel[] Ore;
    public MetaCurrencyRef baseMetaCurrency;
    public MetaCurrencyRef nearbyMetaCurrency;

    [Header("Initial Buildings")]
    public HearthModel mainHearth;
    public StorageModel mainStorage;

    [Header("Trade")]
    public GoodModel[] wantedGoods;

    [Header("Configs")]
    public SeasonsConfig seasons;
    public NewcomersConfig newcomers;
    public MusicConfig music;
    /// <summary>
    /// An addressable reference rather than a direct asset link, so the graphics config has to be
    /// loaded through the Addressables system before use.
    /// </summary>
    public AssetReference graphics;
    public TradeConfig trade;
    public BiomeDifficultyConfig difficulty;
    public BiomeHostilityConfig hostility;

    [Header("Glades Objects")]
    public NaturalResourcesContainer mapResources;
    public RewardsContainer gladesRewards;
    public DepositsContainer gladesDeposits;
    public SpringsContainer gladesSprings;
    public OreContainer oreDeposits;
    public BuildingsContainer gladesBuildings;
    public RelicsContainer gladesRelics;
    public LandPatchesContainer landPatches;

    [Header("Custom Effects")]
    public EffectModel[] earlyEffects;
    [Header("Custom Effects")]
    public EffectModel[] effects;

    [Header("Corsair")]
    public string[] corsairDrizzleProfiles;
    public string[] corsairClearanceProfiles;
    public string[] corsairStormProfiles;

    public IEnumerable<GoodModel> GetDepositsGoods()
    {
      // Walks every level's chance entries in both containers, takes each deposit's produced good
      // and each ore's referenced good, and joins the two sequences. Distinct then drops repeats,
      // so a good found in both containers, or on several levels, appears once. The query is lazy,
      // so it runs again on each enumeration.
      return gladesDeposits.levels
        .SelectMany(l => l.chances)
        .Select(c => c.deposit.production.good)
        .Concat(oreDeposits.levels.SelectMany(l => l.chances.Select(a => a.ore.refGood.good)))
        .Distinct();
    }

    public IEnumerable<GoodModel> GetTreesGoods()
    {
      // SelectMany expands each rule into its main and extra goods; Distinct removes goods shared
      // by several resources.
      return mapResources.resourcesRules
        .SelectMany(GetAllGoodsFrom)
        .Distinct();
    }

    private IEnumerable<GoodModel> GetAllGoodsFrom(NaturalResourceRule rule)
    {
      // The main production good goes first, followed by every extra production good. For a
      // resource with one extra good, the list has two entries.
      var goods = new List<GoodModel>() { rule.resource.production.good };
      goods.AddRange(rule.resource.extraProduction.Select(g => g.good));
      return goods;
    }
  }
}
