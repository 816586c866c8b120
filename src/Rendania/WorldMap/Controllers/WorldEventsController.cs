/*
 * Keeps the spawned world-event objects in step with the event data stored on each field state. It
 * subscribes to blackboard streams. When a cycle ending starts, the objects are cleared, and when
 * it ends they are spawned again. When the faction moves complete, events that a faction can reach
 * but the player cannot are removed from their fields before the objects are rebuilt. The events
 * list holds every instantiated WorldEvent, so a clear can destroy them before anything is
 * respawned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Services;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Rendania.WorldMap.Controllers
{
public class WorldEventsController : WorldMB
{
    /// <summary>
    /// Every object made by SpawnEvent is added here, and this list is the only thing ClearEvents
    /// destroys.
    /// </summary>
    private readonly List<WorldEvent> events = new List<WorldEvent>();


    private void Start() { PrepareForEvents(); }

    private void PrepareForEvents()
    {
        WorldBlackboardService.CycleEndingStarted.Subscribe(_ => ClearEvents()).AddTo(this);
        WorldBlackboardService.CycleEndingEnded.Subscribe(_ => SpawnEvents()).AddTo(this);
        WorldBlackboardService.FactionsMovesCompleted.Subscribe(_ => SetUp()).AddTo(this);
        WorldBlackboardService.EventsDebugRespawnRequested.Subscribe(_ => RespawnEvents()).AddTo(this);
    }


    private void SetUp()
    {
        // Removal must come first so that events taken by a faction are already null when
        // SpawnEvents walks the fields and are not instantiated.
        RemoveFactionsEvents();
        ClearEvents();
        SpawnEvents();
    }

    private void RemoveFactionsEvents()
    {
        foreach (var field in GetAllEventsToRemove())
            TakeForFaction(field);
    }

    private void TakeForFaction(WorldFieldState field)
    {
        if (DebugModes.DeepLogs)
            Log.Info($"Faction took event from field: {field.field}");
        field.worldEvent = null;
    }

    private IEnumerable<WorldFieldState> GetAllEventsToRemove() =>
        MB.WorldStateService.Fields.Values.Where(CanFactionConsumeEvent);

    /// <summary>
    /// The player's reach is checked before any faction's, so an event the player can reach stays
    /// even when a faction is also close to it.
    /// </summary>
    private bool CanFactionConsumeEvent(WorldFieldState field)
    {
        if (field.worldEvent.IsNone())
            return false;

        if (InPlayersReach(field))
            return false;

        return AnyFactionCloseTo(field);
    }

    private bool InPlayersReach([NotNull] WorldFieldState field) => InReachOf(field);

    private bool AnyFactionCloseTo([NotNull] WorldFieldState field)
    {
        foreach (var faction in MB.WorldStateService.Factions.Values)
            if (InReachOf(field, faction.model))
                return true;

        return false;
    }

    /// <summary>
    /// InPlayersReach passes no faction, so a null faction stands for the player's reach here.
    /// </summary>
    private bool InReachOf([NotNull] WorldFieldState field, [CanBeNull] string faction = null) =>
        WorldMapService.CanReachEvent(field.field, faction);


    private void SpawnEvents()
    {
        foreach (var state in MB.WorldStateService.Fields.Values)
        {
            if (state.worldEvent.IsNone())
                continue;

            SpawnEvent(state);
        }
    }

    private void SpawnEvent(WorldFieldState state)
    {
        var eventPrefab = Instantiate(GetPrefab(state), WorldMapService.GetField(state.field).transform);
        eventPrefab.SetUp(state.field, MB.Settings.GetWorldEvent(state.worldEvent));
        events.Add(eventPrefab);
    }

    private WorldEvent GetPrefab(WorldFieldState state) => MB.Settings.GetWorldEvent(state.worldEvent).prefab;


    private void ClearEvents()
    {
        // Unity objects destroyed elsewhere compare equal to null, so such stale entries are
        // skipped rather than destroyed twice.
        foreach (var gameEvent in events)
            if (gameEvent != null)
                gameEvent.Destroy();

        events.Clear();
    }

    private void RespawnEvents()
    {
        ClearEvents();
        SetUp();
    }
}
}
