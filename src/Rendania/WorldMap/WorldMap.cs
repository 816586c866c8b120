/*
 * Builds and drives the hex world map. Early setup, once the meta controller is ready, generates a
 * map if the saved state has none. It then creates a pooled WorldField for each field state,
 * shares that dictionary with WorldMapService, links neighbours and makes sure the origin is a
 * city. Later setup, on calendar loading, turns the won field and ready faction targets into
 * cities, listens for clicks and refreshes the views and borders. A CycleEnded event regenerates
 * the map with input locked. The same dictionary instance is cleared and refilled during
 * regeneration, so the service's reference stays valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.WorldMap.Controllers.Generator;
using Rendania.WorldMap.Model;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap
{
  public class WorldMap : WorldMB
  {
    /// <summary>
    /// These are the six neighbour offsets. Each one sums to zero, so adding it to a position keeps
    /// x + y + z = 0.
    /// </summary>
    public static readonly Vector3Int[] CubicDirections =
    {
      new Vector3Int(0, -1, 1),
      new Vector3Int(1, -1, 0),
      new Vector3Int(1, 0, -1),
      new Vector3Int(0, 1, -1),
      new Vector3Int(-1, 1, 0),
      new Vector3Int(-1, 0, 1),
    };

    [SerializeField]
    private WorldField fieldPrefab;
    [SerializeField]
    private Transform fieldsParent;

    private Dictionary<Vector3Int, WorldField> fields;

    private WorldState State => WorldStateService.WorldState;

    // ===== INIT

    void Start()
    {
      // Setup runs in two phases. The map and its fields are built first, when the meta controller
      // is ready; cities, input and views follow through the calendar loading callback.
      CallWhenMetaControllerReady(EarlySetUp);
      WorldCalendarService.AddLoadingCallback(SetUp);
    }

    private void EarlySetUp()
    {
      EnsureMap();
      MapFields();
      SetUpAdjacentField();
      EnsureCapitalState();
      PrepareForEvents();
    }

    private void EnsureMap()
    {
      // A saved map is kept. A new one is generated only when the state has no fields.
      if (State.fields.Count == 0)
        GenerateNewMap();
    }

    private void RegenerateMap()
    {
      RegenerateMapAsync().Forget();
    }

    private void GenerateNewMap()
    {
      State.fields = new WorldGenerator(
          MB.Settings.worldConfig.generationModel,
          WorldMB.WorldStateService.WorldState.seed
        )
        .GenerateNewMap();
    }

    private void PrepareForEvents()
    {
      WorldMB.WorldBlackboardService.CycleEndAnimationRequested
        .Subscribe(_ => HideBorders())
        .AddTo(this);
      WorldMB.WorldBlackboardService.CycleEndingEnded
        .Subscribe(_ => RefreshViews())
        .AddTo(this);
      WorldMB.WorldBlackboardService.MapDebugRefreshRequested
        .Subscribe(_ => RefreshViews())
        .AddTo(this);
      WorldMB.WorldBlackboardService.CycleEnded
        .Subscribe(_ => RegenerateMap())
        .AddTo(this);
    }

    private void SetUp()
    {
      CheckForNewCities();
      PrepareForInput();
      RefreshViews();
    }

    private void PrepareForInput()
    {
      WorldMB.WorldBlackboardService.OnFieldClicked
        .Subscribe(FieldClicked)
        .AddTo(this);
    }

    private void MapFields()
    {
      fields = new Dictionary<Vector3Int, WorldField>();

      foreach (WorldFieldState field in State.fields.Values)
        CreateField(field, fields);

      // Other code reads fields through this shared reference, so later rebuilds modify this same
      // instance instead of replacing it.
      WorldMB.WorldMapService.FieldsMap = fields;
    }

    private void CreateField(WorldFieldState state, Dictionary<Vector3Int, WorldField> fields)
    {
      WorldField field = WorldMB.WorldPoolService.Get(fieldPrefab, fieldsParent);

      field.SetUp(state);
      fields.Add(state.field, field);
    }

    private void SetUpAdjacentField()
    {
      foreach (WorldField field in fields.Values)
        field.AdjacentFields = CalculateAdjacentFieldsFor(field);
    }

    private List<WorldField> CalculateAdjacentFieldsFor(WorldField field)
    {
      List<WorldField> list = new List<WorldField>();

      foreach (var direction in CubicDirections)
      {
        // Fields on the map edge get fewer than six neighbours, because offsets that leave the map
        // are skipped.
        if (fields.ContainsKey(field.CubicPos + direction))
          list.Add(fields[field.CubicPos + direction]);
      }

      return list;
    }

    private void EnsureCapitalState()
    {
      // The field at the origin must exist here, or the lookup throws. A new map's origin becomes
      // a city with zero population and score.
      if (fields[Vector3Int.zero].IsCity())
        return;

      SetAsCompleted(Vector3Int.zero, 0, 0, null);
    }

    // ===== Towns Spawns

    private void CheckForNewCities()
    {
      CheckForPlayerCity();
      CheckForFactionsCities();
    }

    private void CheckForFactionsCities()
    {
      // Factions are ordered by target year, so when two ready factions want the same field, the
      // earlier target year is checked first.
      foreach (FactionState faction in State.factions.Values.OrderBy(f => f.targetYear))
      {
        if (IsReady(faction) && WorldMapService.CanBecomeCity(GetField(faction.targetField), faction.model))
          SetFactionCity(MB.Settings.GetFaction(faction.model), GetField(faction.targetField));
      }
    }

    private void SetFactionCity(FactionModel faction, WorldField field)
    {
      SetAsCompleted(field.CubicPos, 0, faction.cityInfluenceRange.Random(), faction);
    }

    private bool IsReady(FactionState faction)
    {
      // A zero target means the faction has no target, since the origin is reserved for the
      // capital.
      return faction.targetField != Vector3Int.zero && faction.targetYear <= WorldMB.WorldStateService.WorldState.year;
    }

    private void CheckForPlayerCity()
    {
      // The won field is a pending result from a finished game. It is cleared below so that the
      // city is not created again on the next load.
      if (State.wonField == null)
        return;

      SetAsCompleted(State.wonField.Value, State.wonFieldPopulation, State.wonFieldScore, null);

      State.wonField = null;
      State.wonFieldPopulation = 0;
      State.wonFieldScore = 0;
    }

    private void SetAsCompleted(Vector3Int cubicPos, int population, int score, FactionModel faction)
    {
      // If the field is already a city, an error is logged and the existing city is kept.
      if (fields[cubicPos].IsCity())
      {
        Log.Error($"Can't spawn new town on {cubicPos}. {fields[cubicPos].State.name} already exist here");
        return;
      }

      fields[cubicPos].SetAsCity(population, score, faction);
    }

    // ===== Borders for factions

    private void CreateBorders()
    {
      new BordersCalculator(fields).RecalculateBorders();
    }

    private void HideBorders()
    {
      foreach (KeyValuePair<Vector3Int, WorldField> field in fields)
        field.Value.ResetBorders();
    }

    // ===== Visuals

    private void RefreshViews()
    {
      foreach (WorldField field in fields.Values)
        field.SetUpView();

      // Borders are recomputed after every field view is refreshed.
      CreateBorders();
    }

    // ===== Player interactions

    private void FieldClicked(Vector3Int cubicPos)
    {
      FieldClicked(GetField(cubicPos));
    }

    private void FieldClicked(WorldField field)
    {
      // Checks run in priority order: the capital first, then events, then whether the field can
      // be picked. An unpickable field with an event still opens the event.
      if (field.IsCapitalField())
        PickCapital(field);
      else if (field.HasEvent())
        PickEvent(field);
      else if (!CanBePicked(field))
        PlayFailedPickSound();
      else
        Pick(field);
    }

    private bool CanBePicked(WorldField field)
    {
      return WorldMB.WorldMapService.CanBePicked(field, null);
    }

    private void Pick(WorldField field)
    {
      CallPickEvent(field);
      PlayPickedSound();
    }

    private void PickEvent(WorldField field)
    {
      CallEventFieldEvent(field);
    }

    private void PickCapital(WorldField field)
    {
      PlayPickedSound();
      CallCapitalFieldEvent(field);
    }

    // ===== Sounds

    private void PlayFailedPickSound()
    {
      MB.SoundsManager.PlayFailedSound();
    }

    private void PlayPickedSound()
    {
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.WorldZoomIn);
    }

    // ===== Events

    private void CallCapitalFieldEvent(WorldField field)
    {
      WorldMB.WorldBlackboardService.OnCapitalFieldClicked.OnNext(field);
    }

    private void CallPickEvent(WorldField field)
    {
      WorldMB.WorldBlackboardService.OnPlayableFieldClicked.OnNext(field);
    }

    private void CallEventFieldEvent(WorldField field)
    {
      WorldMB.WorldBlackboardService.OnEventFieldClicked.OnNext(field);
    }

    private WorldField GetField(Vector3Int cubicPos)
    {
      return WorldMB.WorldMapService.GetField(cubicPos);
    }

    // ===== Update map

    private async UniTaskVoid RegenerateMapAsync()
    {
      // Input stays locked from here until every regeneration event has fired.
      LockInput();

      CallMapAnimationsEvents();

      // Between CycleEndingStarted and CycleEndingEnded, the old fields are returned to the pool,
      // a new map is generated, and new fields are spawned.
      await RebuildFields();

      CallMapChangedEvents();
      CallRegeneratedEvents();

      ReleaseInput();
    }

    private void CallMapAnimationsEvents()
    {
      WorldMB.WorldBlackboardService.CycleEndingStarted.OnNext(Unit.Default);
    }

    private static void CallMapChangedEvents()
    {
      WorldMB.WorldBlackboardService.CycleEndingEnded.OnNext(Unit.Default);
    }

    private void LockInput()
    {
      MB.InputService.LockInput(this);
    }

    private void ReleaseInput()
    {
      MB.InputService.ReleaseInput(this);
    }

    private async UniTask RebuildFields()
    {
      await ClearOldField();
      GenerateNewMap();
      await SpawnNewFields();
      // Neighbours are linked only after every new field is in the dictionary, because the lookups
      // need the complete map.
      SetUpAdjacentField();
    }

    private async UniTask ClearOldField()
    {
      // visual cheat in animation, so to fix it we need to delay old origins field destroy to be outside the view
      await Tasks.Yield(GetDestroyToken());

      // Fields are returned to the pool instead of destroyed, so later spawns can reuse them.
      foreach (WorldField field in fields.Values)
        WorldMB.WorldPoolService.Return(fieldPrefab, field);

      fields.Clear();
    }

    private async UniTask SpawnNewFields()
    {
      // visual cheat in animation, so to fix it we need to delay new origins field spawn to be outside the view
      await Tasks.Yield(GetDestroyToken());

      // The fields go into the same dictionary that was cleared above, which keeps WorldMapService
      // pointing at the live set.
      foreach (WorldFieldState field in State.fields.Values)
        CreateField(field, fields);
    }

    private static void CallRegeneratedEvents()
    {
      WorldMB.WorldBlackboardService.OnMapRegenerated.OnNext();
    }
  }
}
