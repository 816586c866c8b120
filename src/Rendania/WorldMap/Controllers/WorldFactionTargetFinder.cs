/*
 * Picks the next field a faction will target each time FindTargetFor is called. Each call
 * overwrites the cached fields: the faction state and model, a long-term destination that is kept
 * if still valid or rolled again, the path from the origin to it, the pickable fields no faction
 * targets yet, and those lying near the path. FindTarget then tries four tiers in order: a
 * matching modifier near the path, the near-path field closest to the destination, a matching
 * modifier anywhere, and a behaviour-specific pick. Vector3Int.zero means both "none found" and
 * the capital's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Services;
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.WorldMap.Controllers
{
public partial class WorldFactionTargetFinder : Serviceable
{
    /// <summary>
    /// A field within this cubic distance of the origin counts as close to the capital, and
    /// reckless and prosperous factions avoid such fields while they have any other choice.
    /// </summary>
    private const int closeToCapitalDistance = 2;
    /// <summary>
    /// These fields hold per-call data from FindTargetFor, so the helpers that read them are valid
    /// only after its Refresh steps have run.
    /// </summary>
    private List<WorldField> path;
    private Dictionary<Vector3Int, ModifierModel> playableModifiers;
    private Dictionary<Vector3Int, WorldField> playableFields;
    private Dictionary<Vector3Int, WorldField> fieldsAroundPath;
    private FactionState state;
    private FactionModel model;


    public Vector3Int FindTargetFor(FactionState state)
    {
        this.state = state;
        model = Settings.GetFaction(state.model);

        // The order is required: the path needs the destination, the near-path set needs both the
        // path and the playable fields, and the modifiers need the playable fields.
        EnsureDestination();
        RefreshDestinationPath();
        RefreshPlayableFields();
        RefreshAroundPathFields();
        RefreshModifiers();

        // With no pickable field, zero is returned, and WorldFactionsController then shows no
        // marker for that faction.
        if (playableFields.Count == 0)
        {
            Log.Warning($"[FAC] {model.Name} is stuck!");
            return Vector3Int.zero;
        }

        return FindTarget();
    }

    private void RefreshDestinationPath()
    {
        // The path starts at the origin, not at the faction's previous target.
        path = WorldPathfindingService.GetPath(Vector3Int.zero, state.destinationField, state.model);
    }

    private void RefreshPlayableFields()
    {
        playableFields = WorldStateService.Fields
            .Where(p => WorldMapService.CanBePicked(p.Key, state.model))
            .Where(p => 
                !WorldStateService.WorldState.factions.Any(f => f.Value.targetField == p.Key)
            )
            .Select(p => p.Key)
            .ToDictionary(p => p, p => WorldMapService.GetField(p));
    }

    private void RefreshAroundPathFields()
    {
        // A zero destination means none could be found, so the near-path set is empty and the
        // first two tiers of FindTarget yield nothing.
        if (state.destinationField == Vector3Int.zero)
        {
            fieldsAroundPath = new Dictionary<Vector3Int, WorldField>();
            return;
        }
            
        fieldsAroundPath = playableFields.Values
            .Where(f => path.Any(p => f.CubicPos.CubicDistanceTo(p.CubicPos) <= model.maxPathDeviation))
            .ToDictionary(f => f.CubicPos, f => f);
    }

    private void RefreshModifiers()
    {
        playableModifiers = playableFields.Values
            .Where(f => !f.State.taken && f.State.modifier.IsNotNone())
            .ToDictionary(f => f.CubicPos, f => Settings.GetModifier(f.State.modifier));
    }


    private void EnsureDestination()
    {
        // A stored destination is dropped if it is out of bounds, blocked, taken, outside the
        // range, or too close to another faction's destination, and a new one is then rolled.
        if (!WorldMapService.InBounds(state.destinationField) || !CanBeDestination(GetFieldState(state.destinationField)))
            state.destinationField = Vector3Int.zero;

        if (state.destinationField == Vector3Int.zero)
            state.destinationField = FindDestination();

        Log.Info($"[FAC] {model.Name} has destination {state.destinationField}");
    }

    private Vector3Int FindDestination()
    {
        var possibleFields = WorldStateService.Fields.Values.Where(f => CanBeDestination(f));
        return possibleFields.Count() == 0
            ? Vector3Int.zero
            : possibleFields.RandomElement().field;
    }

    private bool CanBeDestination(WorldFieldState field) =>
        !field.IsBlocked && !field.taken && InRangeFor(field.field) && FarEnoughFromOthers(field.field);

    private bool InRangeFor(Vector3Int field)
    {
        // For example, a destinationRange of (3, 5) accepts fields 3, 4 or 5 steps from the
        // origin.
        var dist = field.CubicDistanceTo(Vector3Int.zero);
        return dist >= model.destinationRange.x && dist <= model.destinationRange.y;
    }

    private bool FarEnoughFromOthers(Vector3Int field) =>
        !WorldStateService.Factions.Values.Any(otherFac =>
            otherFac != state && otherFac.destinationField.CubicDistanceTo(field) <= model.minDistanceFromOthers);


    private Vector3Int FindTarget()
    {
        var behaviourAround = FindFieldWithMatchingModifier(fieldsAroundPath);

        if (behaviourAround != Vector3Int.zero)
        {
            Log.Info($"[FAC] {model.Name} picked {GetFieldState(behaviourAround).faction} with matching modifier around path");
            return behaviourAround;
        }

        var pathMoving = FindAnyFieldMovingPath();

        if (pathMoving != Vector3Int.zero)
        {
            Log.Info($"[FAC] {model.Name} picked {GetFieldState(pathMoving).faction} with moving path towards destination");
            return pathMoving;
        }

        var behaviourAny = FindFieldWithMatchingModifier(playableFields);

        if (behaviourAny != Vector3Int.zero)
        {
            Log.Info($"[FAC] {model.Name} picked {GetFieldState(behaviourAny).faction} with matchig modifier");
            return behaviourAny;
        }
        
        var specyfic = FindTargetBehaviourSpecyfic();
        Log.Info($"[FAC] {model.Name} picked {GetFieldState(specyfic).faction} based on behaviour or fallback");
        return specyfic;
    }

    private Vector3Int FindFieldWithMatchingModifier(Dictionary<Vector3Int, WorldField> fields)
    {
        // A candidate qualifies when any adjacent untaken field has a modifier whose
        // attractedFactions includes this behaviour. Untaken candidates are preferred, and taken
        // ones are only a fallback.
        var matching = fields.Values.Where(f => HasMatchingModifierNearby(f));
        var empty = matching.Where(f => !f.State.taken);

        if (empty.Count() > 0)
            return empty.RandomElement().CubicPos;

        if (matching.Count() > 0)
            return matching.Select(s => s.CubicPos).ToArray().RandomElement();

        return Vector3Int.zero;
    }

    private bool HasMatchingModifierNearby(WorldField field)
    {
        foreach (var f in field.AdjacentFields)
        {
            var s = f.State;
            if (!s.taken
                && s.modifier.IsNotNone()
                && Settings.GetModifier(s.modifier).attractedFactions.Contains(model.behaviour)
            )
                return true;
        }

        return false;
    }

    private Vector3Int FindAnyFieldMovingPath()
    {
        if (fieldsAroundPath.Count == 0)
            return Vector3Int.zero;

        return fieldsAroundPath
            .MinBy(f => f.Key.CubicDistanceTo(state.destinationField))
            .Key;
    }

    /// <summary>
    /// A behaviour not listed here throws NotImplementedException, so adding a behaviour needs a
    /// new branch.
    /// </summary>
    private Vector3Int FindTargetBehaviourSpecyfic() =>
        model.behaviour switch
        {
            FactionBehaviour.Agricultural => FindFieldForAgriculturalFaction(),
            FactionBehaviour.Prosperous => FindFieldForProsperousFaction(),
            FactionBehaviour.Reckless => FindFieldForRecklessFaction(),
            _ => throw new NotImplementedException(model.behaviour.ToString()),
        };

    private Vector3Int FindFieldForRecklessFaction()
    {
        // Fields near the capital are filtered out, and any playable field is used when nothing
        // else remains.
        var possibleFields = playableFields.Keys.Where(f => !IsCloseToCapital(f));
        return possibleFields.Count() > 0
                ? possibleFields.ToArray().RandomElement()
                : GetRandomPlayableField();
    }

    private Vector3Int FindFieldForProsperousFaction()
    {
        var possibleFields = playableFields.Keys.Where(f => !IsCloseToCapital(f));
        return possibleFields.Count() > 0
                ? possibleFields.ToArray().RandomElement()
                : GetRandomPlayableField();
    }

    /// <summary>
    /// The array is never empty here, because FindTargetFor returns early when there are no
    /// playable fields.
    /// </summary>
    private Vector3Int GetRandomPlayableField() => playableFields.Keys.ToArray().RandomElement();

    private bool IsCloseToCapital(Vector3Int cubicPos) => cubicPos.CubicDistanceTo(Vector3Int.zero) <= closeToCapitalDistance;

    private WorldFieldState GetFieldState(Vector3Int cubicPos) => WorldStateService.GetField(cubicPos);
}
}
