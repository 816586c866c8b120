/*
 * Indexes natural resources by grid position, groups available ones by name and keeps a matrix of
 * camp models. It also has register and unregister calls, a removal stream, and a reactive current
 * harvest request.
 */
using Rendania.MapObjects;
using System;
using System.Collections.Generic;
using Rendania.Buildings;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IResourcesService : IGameService
    {
        IObservable<NaturalResource> OnResourceRemoved { get; }

        ReactiveProperty<HarvestRequest> CurrentHarvestRequest { get; }
        /// <summary>
        /// Keyed by Vector2Int, so a position holds at most one NaturalResource.
        /// </summary>
        Dictionary<Vector2Int, NaturalResource> NaturalResources { get; }
        Dictionary<string, List<NaturalResource>> AvailableResources { get; }
        Dictionary<string, List<CampModel>> CampsMatrix { get; }
        /// <summary>
        /// One Vector2Int value rather than a collection.
        /// </summary>
        Vector2Int LastRemovedResource { get; }

        NaturalResource GetNaturalResource(Vector2Int pos);
        void RegisterResource(NaturalResource resource);
        void UnregisterResource(NaturalResource resource);
        bool HasNaturalResource(Vector2Int pos);
        bool InDistance(Camp camp, NaturalResource res);
    }
}
