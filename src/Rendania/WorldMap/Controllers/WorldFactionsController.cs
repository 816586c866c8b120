/*
 * Keeps faction states and their targets in the world state, shows them, and announces completion.
 * Once the map is ready, it subscribes to map regeneration and faction unlocks and runs a delayed
 * setup. The setup adds states for factions whose cycle has come, and gives any faction without a
 * valid target a new field from the shared WorldFactionTargetFinder and a target year. It then
 * places one marker per targeted faction and fires FactionsMovesCompleted, which
 * WorldEventsController uses to drop events the factions have taken.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.WorldMap.Model;
using UnityEngine;
using UniRx;

namespace Rendania.WorldMap.Controllers
{
public class WorldFactionsController : WorldMB
{
    /// <summary>
    /// The finder caches data per call in its fields, so it is only called one faction at a time,
    /// inside the foreach.
    /// </summary>
    private readonly WorldFactionTargetFinder targetFinder = new WorldFactionTargetFinder();
    [SerializeField]
    private List<WorldFactionTargetMarker> markers;

    
    private WorldState WorldState => MB.WorldStateService.WorldState;

    private Dictionary<string, FactionState> State => WorldState.factions;


    private void Start()
    {
        CallWhenMapReady(PrepareForEvents);
        CallWhenMapReady(SetUp);
    }

    private void SetUp() { DelayedSetUp().Forget(); }

    private async UniTaskVoid DelayedSetUp()
    {
        await Tasks.Yield(GetDestroyToken());
        EnsureFactionsStates();
        EnsureFactionsMoves();
        ShowFactionsMoves();
        DispatchCompletedEvent();
    }

    private void PrepareForEvents()
    {
        WorldBlackboardService.OnMapRegenerated.Subscribe(_ => ResetFactions()).AddTo(this);
        MB.MetaPerksService.OnFactionsUnlocked.Subscribe(_ => SetUp()).AddTo(this);
    }

    private void ResetFactions()
    {
        // Clearing drops every state, so EnsureFactionsStates recreates them without targets and
        // each faction gets a fresh target.
        State.Clear();
        SetUp();
    }

    private void EnsureFactionsStates()
    {
        foreach (var faction in MB.Settings.factions)
        {
            // Existing states are kept, so running SetUp again after an unlock only adds the
            // missing factions and keeps current targets.
            if (State.ContainsKey(faction.Name))
                continue;

            if (!IsCycleFor(faction))
                continue;

            State.Add(faction.Name, CreateFactionState(faction));
        }
    }

    private bool IsCycleFor(FactionModel faction) =>
        MB.MetaPerksService.AreFactionsEnabled()
        && MB.WorldStateService.WorldState.finishedCycles >= faction.cyclesToStart;


    private void EnsureFactionsMoves()
    {
        foreach (var state in State.Values)
            if (state.targetField == Vector3Int.zero || !WorldMapService.CanBePicked(state.targetField, state.model))
                TargetNewField(state, GetTargetFieldFor(state));
    }

    private void TargetNewField(FactionState state, Vector3Int field)
    {
        state.targetField = field;
        state.targetYear = GetTargetYearFor(state);
    }

    private int GetTargetYearFor(FactionState state) =>
        WorldState.year + MB.Settings.GetFaction(state.model).yearsToCompleteCity.Random();

    private Vector3Int GetTargetFieldFor(FactionState state) => targetFinder.FindTargetFor(state);

    private FactionState CreateFactionState(FactionModel faction) => new FactionState
        { model = faction.Name };

    private void ShowFactionsMoves()
    {
        int i = 0;
        foreach (var state in State.Values)
        {
            // A zero target means the finder found no field, so no marker is used for that
            // faction.
            if (state.targetField == Vector3Int.zero)
                continue;
            this.GetOrCreate(markers, i++).SetUp(state, MB.Settings.GetFaction(state.model));
        }

        // Markers from index i onward are left over from earlier setups with more targeted
        // factions and are hidden here.
        this.HideRest(markers, i);
    }

    private void DispatchCompletedEvent() => WorldBlackboardService.FactionsMovesCompleted.OnNext(Unit.Default);


    private void EditorSetUp()
    {
        this.EnsureArray(markers, out markers);
    }
}
}
