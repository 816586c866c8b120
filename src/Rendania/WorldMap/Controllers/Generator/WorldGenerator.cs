/*
 * Builds a hex world map from a seed as a dictionary from cubic coordinates to field state.
 * GenerateNewMap runs the stages in a fixed order: the capital, then the default fill, then biome
 * rules, then modifiers, then events. Each stage reads what the earlier stages wrote into the
 * shared world dictionary. Modifiers and events both record the fields they take in
 * fieldsWithObjects, so the spacing rules hold across both kinds of object. Shuffles and draws use
 * the seeded System.Random, so the same seed and the same model give the same placements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Controllers.Generator;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap.Model;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Rendania.WorldMap.Controllers.Generator
{
  public class WorldGenerator : Serviceable
  {
    /// <summary>
    /// Cubic origin; every distance-from-capital check measures from here.
    /// </summary>
    public static readonly Vector3Int CapitalPos = Vector3Int.zero;

    readonly WorldGenerationModel model;
    /// <summary>
    /// The same size on all three axes; the map is every cubic point within this range whose
    /// coordinates sum to zero.
    /// </summary>
    readonly Vector3Int mapSize;
    readonly System.Random rng;
    readonly int seed;
    /// <summary>
    /// Reshuffled before the modifier stage and again before the event stage; GetFieldFor scans it
    /// in that order.
    /// </summary>
    List<WorldFieldState> randomizedFields;

    readonly Dictionary<Vector3Int, WorldFieldState> world = new Dictionary<Vector3Int, WorldFieldState>();
    /// <summary>
    /// Reused scratch list of candidate fields, cleared on each GetFieldFor call.
    /// </summary>
    readonly List<WorldFieldState> fieldsCache = new List<WorldFieldState>(200);
    readonly List<WorldFieldState> fieldsWithObjects = new List<WorldFieldState>();
    /// <summary>
    /// Noise offsets keyed by biome name, so rules that share a biome also share one offset.
    /// </summary>
    readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

    WorldConfig Config => Settings.worldConfig;

    public WorldGenerator(WorldGenerationModel model, int seed)
    {
      this.model = model;
      mapSize = new Vector3Int(model.size, model.size, model.size);
      this.seed = seed;
      rng = new System.Random(seed);
    }

    public Dictionary<Vector3Int, WorldFieldState> GenerateNewMap()
    {
      // Unity's global Random is seeded for the length of generation, then reseeded from the tick
      // count before returning, so randomness used later in play does not follow the map seed.
      Log.Info($"[Map Gen] Generate map from seed: {seed}");
      InjectSeed();
      // The capital is added first, and CreateDefaultField skips keys that already exist, so the
      // default fill never replaces it.
      GenerateCapital();
      GenerateClearMap();
      GenerateBiomes();
      GenerateModifiers();
      GenerateEvents();
      RestoreSeed();
      return world;
    }

    void GenerateClearMap()
    {
      // Keeps only points with x + y + z == 0, which forms a hexagon of radius size; size 1 gives
      // 7 fields and size 2 gives 19.
      for (var x = -mapSize.x; x <= mapSize.x; x++)
      {
        for (var y = -mapSize.y; y <= mapSize.y; y++)
        {
          for (var z = -mapSize.z; z <= mapSize.z; z++)
          {
            if (x + y + z != 0)
            {
              continue;
            }

            CreateDefaultField(new Vector3Int(x, y, z));
          }
        }
      }
    }

    void GenerateBiomes()
    {
      // Rules run in array order and each one overwrites the biome on the fields it accepts, so a
      // later rule wins where two rules overlap.
      foreach (var rule in model.biomesRules)
      {
        foreach (var pos in world.Keys)
        {
          GenerateBiomeFor(pos, rule);
        }
      }
    }

    void GenerateBiomeFor(Vector3Int cubicPos, BiomeGenerationRule rule)
    {
      // Strict less-than, so a minimum of 0 still lets the capital field take this biome.
      if (cubicPos.CubicDistanceTo(CapitalPos) < rule.minDistanceFromCapital)
      {
        return;
      }

      var pos = cubicPos.CubicToAxial();
      // Noise is sampled at axial coordinates; a field takes the biome only when the value
      // strictly exceeds the threshold.
      if (Perlin.GetPerlin(pos.x, pos.y, GetOffsetFor(rule), rule.horizontalDistribution, rule.verticalDistribution) >
        rule.generationTreshold)
      {
        world[cubicPos].biome = rule.biome.Name;
      }
    }

    Vector2 GetOffsetFor(BiomeGenerationRule rule)
    {
      if (!offsets.ContainsKey(rule.biome.Name))
      {
        offsets.Add(rule.biome.Name, Perlin.GenerateOffsets());
      }

      return offsets[rule.biome.Name];
    }

    void GenerateCapital()
    {
      var field = new WorldFieldState
      {
        field = CapitalPos,
        hasStaticName = true,
        name = Texts.UI.Capital,
        biome = Config.capitalBiome.Name,
      };
      world.Add(CapitalPos, field);
    }

    void CreateDefaultField(Vector3Int cubicPos)
    {
      if (world.ContainsKey(cubicPos))
      {
        return;
      }

      var field = new WorldFieldState {field = cubicPos, biome = model.defaultBiome.Name};
      world.Add(cubicPos, field);
    }

    #region Modifier

    void GenerateModifiers()
    {
      // With no modifier rules there is nothing to draw, and the shuffle is skipped as well.
      if (model.modifiers.Length == 0)
      {
        return;
      }

      randomizedFields = world.Values.ToList().Shuffle(rng);
      // Rules are drawn from the configured amount range. The shuffle must happen before this call
      // because GetFieldFor iterates randomizedFields.
      GenerateModifiers(GetRandomModifers(model.modifiersAmount.Random(rng)));
    }

    void GenerateModifiers(List<ModifierGenerationRule> rules)
    {
      foreach (var rule in rules)
      {
        var field = GetFieldFor(rule);
        if (field == null)
        {
          Log.Warning($"Can't generate modifier {rule.modifier}");
          // Leaves the loop entirely, so every rule after the first one without a valid field is
          // also left unplaced.
          return;
        }

        SetModifier(field, rule.modifier);
      }
    }

    WorldFieldState GetFieldFor(ModifierGenerationRule rule)
    {
      fieldsCache.Clear();
      foreach (var field in randomizedFields)
      {
        if (!CanHaveObject(field, rule))
        {
          continue;
        }

        if (!CanHaveModifier(field, rule))
        {
          continue;
        }

        fieldsCache.Add(field);
      }

      // Picks one candidate at random with the seeded rng; returns null when no field passes both
      // checks.
      return fieldsCache.Count > 0 ? fieldsCache.RandomElement(rng) : null;
    }

    bool CanHaveModifier(WorldFieldState field, ModifierGenerationRule rule)
    {
      // Neighbours outside the map are skipped. Any neighbour whose biome is in the exclusion list
      // rejects the field.
      foreach (var direction in WorldMap.CubicDirections)
      {
        if (!world.TryGetValue(field.field + direction, out var neighbour))
        {
          continue;
        }

        var neighbourBiome = Settings.GetBiome(neighbour.biome);
        if (rule.modifier.excludeNearBiomes.Contains(neighbourBiome))
        {
          return false;
        }
      }

      return true;
    }

    bool CanHaveObject(WorldFieldState field, WorldObjectGenerationRule rule)
    {
      // A field qualifies only if it has no object yet, lies outside the capital range, sits in a
      // biome that allows modifiers, is at least the rule's minimum distance from the origin, and
      // keeps the spacing rule against every placed object. Event rules are checked against the
      // same biome flag.
      return !field.HasAnyObject
          && !IsCapital(field.field)
          && Settings.GetBiome(field.biome).canHaveModifier
          && WorldMapUtils.CubicDistanceTo(field.field, Vector3Int.zero) >= rule.minDistanceFromCapital
          && IsFarEnoughFromOtherObjects(field, rule);
    }

    bool IsFarEnoughFromOtherObjects(WorldFieldState field, WorldObjectGenerationRule rule) =>
      !fieldsWithObjects.Any(f => WorldMapUtils.CubicDistanceTo(f.field, field.field) < rule.minDistanceFromOthers);

    void SetModifier(WorldFieldState field, ModifierModel modifier)
    {
      field.modifier = modifier.Name;
      // Registering the field here makes later placements keep their distance from it.
      fieldsWithObjects.Add(field);
    }

    List<ModifierGenerationRule> GetRandomModifers(int amount)
    {
      var results = new List<ModifierGenerationRule>();
      // Only rules whose effect is unlocked and that pass the demo check can be drawn.
      var array = model.modifiers.Where(CanDrawModifier).ToArray();
      if (array.Length == 0)
      {
        return results;
      }

      // Draws with replacement, so one rule can appear several times. An amount of 3 over two
      // drawable rules might give A, A, B.
      for (var i = 0; i < amount; i++)
      {
        results.Add(array.GetWeightedRandom(rng));
      }

      return results;
    }

    bool CanDrawModifier(ModifierGenerationRule rule) =>
      rule.modifier.effect.IsUnlocked() && !IsLockedByDemo(rule.modifier);

    /// <summary>
    /// Counts every field within capitalRange as capital, not just CapitalPos itself.
    /// </summary>
    public bool IsCapital(Vector3Int cubicPos) => cubicPos.CubicDistanceTo(Vector3Int.zero) <= Config.capitalRange;

    #endregion

    #region Events

    void GenerateEvents()
    {
      if (model.events.Length == 0)
      {
        return;
      }

      // A new shuffle, so events are not placed in the same field order as modifiers.
      randomizedFields = world.Values.ToList().Shuffle(rng);
      GenerateEvents(GetRandomEvents(model.eventsAmount.Random(rng)));
    }

    void GenerateEvents(List<WorldEventGenerationRule> rules)
    {
      foreach (var rule in rules)
      {
        var field = GetFieldFor(rule);
        if (field == null)
        {
          Log.Warning($"Can't generate event {rule.model}");
          // As with modifiers, one failed placement ends the remaining event rules.
          return;
        }

        SetEvent(field, rule.model);
      }
    }

    /// <summary>
    /// Events use the shared object rules but skip the neighbour-biome exclusion that modifiers
    /// apply.
    /// </summary>
    WorldFieldState GetFieldFor(WorldEventGenerationRule rule)
    {
      fieldsCache.Clear();
      foreach (var field in randomizedFields)
      {
        if (!CanHaveObject(field, rule))
        {
          continue;
        }

        fieldsCache.Add(field);
      }

      return fieldsCache.Count > 0 ? fieldsCache.RandomElement(rng) : null;
    }

    void SetEvent(WorldFieldState field, WorldEventModel model)
    {
      field.worldEvent = model.Name;
      fieldsWithObjects.Add(field);
    }

    List<WorldEventGenerationRule> GetRandomEvents(int amount)
    {
      var results = new List<WorldEventGenerationRule>();
      var array = model.events.Where(CanDrawEvent).ToArray();
      if (array.Length == 0)
      {
        return results;
      }

      for (var i = 0; i < amount; i++)
      {
        results.Add(array.GetWeightedRandom(rng));
      }

      return results;
    }

    bool CanDrawEvent(WorldEventGenerationRule rule) => !IsLockedByDemo(rule.model);

    #endregion

    void InjectSeed() => Random.InitState(seed);
    void RestoreSeed() => Random.InitState(Environment.TickCount);
    
    /// <summary>
    /// Outside a demo build nothing is locked; inside one, only models flagged isInDemo can be
    /// drawn.
    /// </summary>
    bool IsLockedByDemo(ModifierModel modifier) => Build.isDemo && !modifier.isInDemo;
    bool IsLockedByDemo(WorldEventModel worldEvent) => Build.isDemo && !worldEvent.isInDemo;
  }
}
