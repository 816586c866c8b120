/*
 * Asset describing a race: presentation, villager prefabs, sounds, name pools, resolve and
 * reputation tuning, needs, characteristics and death effects. Need and characteristic queries
 * build private lookup tables on the first call and reuse them afterwards. GetNeed and
 * GetCharacteristicsFor expect the key to exist, whereas the Has methods only test for it.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.Effects;
using Rendania.Model.Sound;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.InputSystem;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Actors/Race")]
  public class RaceModel : SO, IPreviewableModel, IModel
  {
    [Header("Presentation")]
    public Sprite icon;
    public Sprite roundIcon;
    public Sprite widePortrait;
    public Sprite lowResolveNewsIcon;
    public LocaText displayName;
    public LocaText pluralName;
    public LocaText description;
    public int order;
    public InputAction assignAction;

    [Header("Tag")]
    public ModelTag tag;

    [Header("Prefabs")]
    public Villager malePrefab;
    public Villager femalePrefab;

    [Header("Sounds")]
    public RacialSound avatarClickSound;
    public RacialSound ambient;

    [Header("Names")]
    public string[] maleNames;
    public string[] femaleNames;

    public bool isActive = true;
    public bool isEssential = true;
    public float minResolve;

    [Header("Stats")]
    public float initialResolve = 30f;
    public float maxResolve = 100f;
    
    [Header("Resolve")]
    public float resolvePositveChangePerSec = 1f;
    public float resolveNegativeChangePerSec = 1f;
    public float resolveNegativeChangeDiffFactor = 1f;
    
    [Header("Resolve Reputation")]
    public float reputationPerSec = 0.02f;
    public int minPopulationToGainReputation = 1;
    public Vector2 resolveForReputationTreshold = new Vector2(0.5f, 0.9f);
    public float maxReputationFromResolvePerSec = 1f;
    public float reputationTresholdIncreasePerReputation = 0.03f;
    public float resolveToReputationRatio = 0.5f;
    public float populationToReputationRatio = 0.7f;

    [Header("Resolve Presentation")]
    public LocaText resilienceLabel;
    public LocaText demandingLabel;
    public LocaText decadentLabel;

    [Header("Needs")]
    public NeedModel[] needs;
    public float needsInterval;
    public float breakTime = 10f;

    [AllowedNull] public ResolveEffectModel hungerEffect;
    [AllowedNull] public ResolveEffectModel homelessPenalty;
    public ResolveEffectModel[] initialEffects;

    [Header("Characteristics")]
    public RaceCharacteristicModel[] characteristics;

    [Header("Death penalties")]
    public EffectModel[] deathEffects;
    
    /// <summary>
    /// Built lazily from needs and characteristics and never cleared here, so editing those arrays
    /// after the first query leaves the lookups stale.
    /// </summary>
    private HashSet<NeedCategoryModel> needsCategoriesLookup;
    private Dictionary<string, NeedModel> needsCache;
    private Dictionary<BuildingTagModel, RaceCharacteristicModel> characteristicsCache;

    Sprite IPreviewableModel.Icon => icon;
    bool IModel.IsActive => isActive;
    /// <summary>
    /// Private inverse of isActive.
    /// </summary>
    private bool NonActive => !isActive;

    /// <summary>
    /// Builds a name-to-need map on first use; ToDictionary throws if two needs share a Name. With
    /// assertions enabled, a missing name fails the assert with a message, otherwise the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public NeedModel GetNeed(string needName)
    {
      if (needsCache == null)
        needsCache = needs.ToDictionary(n => n.Name, n => n);

      if (DebugModes.Assertions)
        Assert.IsTrue(needsCache.ContainsKey(needName), $"Can't find need {needName} in race {Name}");

      return needsCache[needName];
    }

    /// <summary>
    /// Shares the same lazily built map as GetNeed but returns false for an unknown name instead of
    /// throwing.
    /// </summary>
    public bool HasNeed(string needName)
    {
      if (needsCache == null)
        needsCache = needs.ToDictionary(n => n.Name, n => n);

      return needsCache.ContainsKey(needName);
    }

    public bool HasNeed(NeedModel need) => HasNeed(need.Name);

    /// <summary>
    /// Collects the categories of all needs once: needs in categories A, A and B give the set {A,
    /// B}.
    /// </summary>
    public bool HaveNeedFromCategory(NeedCategoryModel category)
    {
      if (needsCategoriesLookup == null)
        needsCategoriesLookup = new HashSet<NeedCategoryModel>(needs.Select(n => n.category).Distinct());

      return needsCategoriesLookup.Contains(category);
    }

    public Villager GetPrefabFor(bool isMale) => isMale ? malePrefab : femalePrefab;

    /// <summary>
    /// Builds the tag-to-characteristic map on first use; duplicate tags in characteristics make
    /// that build throw.
    /// </summary>
    public bool HasCharacteristicsFor(BuildingTagModel tag)
    {
      if (characteristicsCache == null)
        characteristicsCache = characteristics.ToDictionary(c => c.tag, c => c);
      return characteristicsCache.ContainsKey(tag);
    }

    /// <summary>
    /// Expects the tag to be present, asserting when assertions are on and otherwise throwing from
    /// the dictionary indexer.
    /// </summary>
    public RaceCharacteristicModel GetCharacteristicsFor(BuildingTagModel tag)
    {
      if (characteristicsCache == null)
        characteristicsCache = characteristics.ToDictionary(c => c.tag, c => c);

      if (DebugModes.Assertions)
        Assert.IsTrue(characteristicsCache.ContainsKey(tag), $"{Name} does not contain any charactertistic for {tag.Name}");

      return characteristicsCache[tag];
    }

    /// <summary>
    /// The plural is used only above 1: amount 2 gives pluralName, while 1, 0 and negatives give
    /// displayName.
    /// </summary>
    public string GetDisplayNameFor(int amount) => amount > 1 ? pluralName.Text : displayName.Text;

    /// <summary>
    /// Reorders needs ascending by their order field, keeping ties in their existing order because
    /// OrderBy is stable, then calls SetAsDirty on the replaced array's owner.
    /// </summary>
    private void SortNeeds()
    {
      needs = needs.OrderBy(n => n.order).ToArray();
      SetAsDirty();
    }
  }
}
