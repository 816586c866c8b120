/*
 * Answers questions about world map fields keyed by Vector3Int positions. It covers bounds,
 * reveal, playability, cities, capitals, events, modifiers and faction targeting, and per-faction
 * pick, reach and path checks. Several queries have overloads that take either a position or a
 * WorldField.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;

namespace Rendania.Services.World
{
    public interface IWorldMapService : IService
    {
        /// <summary>
        /// Position-to-field lookup for the map; it has a public setter, so the whole dictionary
        /// can be replaced.
        /// </summary>
        Dictionary<Vector3Int, WorldField> FieldsMap { get; set; }

        /// <summary>
        /// One System.Random exposed by the service, so callers that use it draw from the same
        /// sequence.
        /// </summary>
        System.Random MapRNG { get; }

        bool IsRevealed(Vector3Int cubicPos, int extraOffset = 0);
        bool CanBePicked(Vector3Int cubicPos, string faction);
        bool CanBePicked(WorldField field, string faction);
        bool CanBecomeCity(WorldField cubicPos, string faction);

        bool IsPlayable(Vector3Int cubicPos);

        bool InBounds(Vector3Int cubicPos);

        bool IsPlayable(WorldField field);

        bool IsCapital(Vector3Int cubicPos);
        
        bool IsCity(Vector3Int cubicPos);

        bool IsFactionTarget(Vector3Int cubicPos);

        bool HasModifier(Vector3Int cubicPos);

        bool HasEvent(Vector3Int cubicPos);

        FactionState GetFactionTargeting(Vector3Int cubicPos);

        WorldField GetField(Vector3Int cubicPos);

        void SetAsCity(Vector3Int cubicPos, int population, int score, FactionModel faction);
        
        bool IsFactionMatching(Vector3Int from, Vector3Int field);
        bool IsFactionMatching(string faction, WorldField field);
        bool IsInfluencedByAnyModifier(Vector3Int field);
        bool HasAnyPathTo(WorldField field, string faction);
        int GetDistanceToStartTown(Vector3Int from);
        bool CanReachEvent(WorldField field, string faction);
        bool CanReachEvent(Vector3Int field, string faction);
    }
}
