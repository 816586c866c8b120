/*
 * Indexes the natural resources on the map in two ways, by field and by the name of the good they
 * yield. On loading, it also builds a table from each good name to the camp models with a recipe
 * for it. Registering and unregistering keep both indexes and the map grid in step. Unregistering
 * also drops the resource from the world state, notes its field and then announces the removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The natural resources (trees...) standing on the map: by field, and by the good they give for the camps
    // that cut them. A resource cut is gone from the map and from the game's state.
    public class ResourcesService : GameService, IResourcesService
    {
        readonly Subject<NaturalResource> resourceRemovedSubject = new Subject<NaturalResource>();

        public IObservable<NaturalResource> OnResourceRemoved => resourceRemovedSubject;

        public ReactiveProperty<HarvestRequest> CurrentHarvestRequest { get; } = new ReactiveProperty<HarvestRequest>();
        public Dictionary<Vector2Int, NaturalResource> NaturalResources { get; } = new Dictionary<Vector2Int, NaturalResource>();
        public Dictionary<string, List<NaturalResource>> AvailableResources { get; } = new Dictionary<string, List<NaturalResource>>();
        public Dictionary<string, List<CampModel>> CampsMatrix { get; } = new Dictionary<string, List<CampModel>>();
        public Vector2Int LastRemovedResource { get; private set; }

        protected override UniTask OnLoading()
        {
            // A camp with recipes for several goods is listed under each of those goods.
            foreach (var camp in Settings.Buildings.OfType<CampModel>())
            {
                foreach (var recipe in camp.recipes)
                {
                    CampsMatrix.AddToList(recipe.refGood.Name, camp);
                }
            }

            return base.OnLoading();
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a field without a resource, so
        /// check HasNaturalResource first.
        /// </summary>
        public NaturalResource GetNaturalResource(Vector2Int pos) => NaturalResources[pos];

        public bool HasNaturalResource(Vector2Int pos) => NaturalResources.ContainsKey(pos);

        public void RegisterResource(NaturalResource resource)
        {
            // Dictionary.Add throws if a resource is already registered on the same field.
            NaturalResources.Add(resource.Field, resource);
            AvailableResources.AddToList(resource.Model.RefGoodName, resource);
            MapService.PlaceOnGrid(resource);
        }

        public void UnregisterResource(NaturalResource resource)
        {
            NaturalResources.Remove(resource.Field);
            AvailableResources[resource.Model.RefGoodName].Remove(resource);
            MapService.RemoveFromGrid(resource);
            StateService.World.naturalResources.Remove(resource.Field);
            // Set before the event, so subscribers can read the removed field from it.
            LastRemovedResource = resource.Field;
            resourceRemovedSubject.OnNext(resource);
        }

        /// <summary>
        /// A straight-line distance between the centers in world units; a resource exactly at
        /// maxDistance is still in reach.
        /// </summary>
        public bool InDistance(Camp camp, NaturalResource res) => Vector3.Distance(camp.Center, res.Center) <= camp.model.maxDistance;
    }
}
