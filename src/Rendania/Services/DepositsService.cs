/*
 * Tracks the map's resource deposits in two indexes: one by grid field and one by the name of the
 * deposit's production. At load it also builds a table from each deposit kind in the biome's
 * glades to the gatherer huts that can harvest its good. Register and Unregister keep both indexes
 * and the map grid in step, and Unregister also erases the field from the world state. A removal
 * pushed through OnDepositRemovalRequested does all of that, then counts the removal in the stats
 * and destroys the deposit.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The resource deposits on the map, by field and by the good gatherers take from them.
    // A deposit whose charges ran out is removed from the map and from the game's state.
    public class DepositsService : GameService, IDepositsService
    {
        public Subject<GathererHut> OnHighlightRequested { get; } = new Subject<GathererHut>();
        public Subject<GathererHut> OnUnhiglightRequested { get; } = new Subject<GathererHut>();
        public Subject<ResourceDeposit> OnDepositRemovalRequested { get; } = new Subject<ResourceDeposit>();

        public Dictionary<Vector2Int, ResourceDeposit> Deposits { get; } = new Dictionary<Vector2Int, ResourceDeposit>();
        public Dictionary<string, List<ResourceDeposit>> AvailableDeposits { get; } = new Dictionary<string, List<ResourceDeposit>>();
        public Dictionary<ResourceDepositModel, List<GathererHutModel>> HutsMatrix { get; } = new Dictionary<ResourceDepositModel, List<GathererHutModel>>();

        protected override IService[] GetDependencies() => new IService[] { BiomeService };

        protected override UniTask OnLoading()
        {
            PrepareHutsMatrix();
            // Remove runs for each value pushed into the subject until the service's destroy
            // disposables are disposed.
            OnDepositRemovalRequested.Subscribe(Remove).AddTo(destroyDisposables);
            return base.OnLoading();
        }

        // the gatherer huts whose recipes take the good of each of the biome's deposits
        void PrepareHutsMatrix()
        {
            var huts = Settings.Buildings.OfType<GathererHutModel>().ToList();
            // Distinct keeps a deposit model that appears in several levels or chances from being
            // matched more than once.
            foreach (var deposit in Biome.gladesDeposits.levels.SelectMany(l => l.chances).Select(c => c.deposit).Distinct())
            {
                // A hut qualifies when any of its recipes yields the deposit's good. A deposit
                // that no hut can gather maps to an empty list rather than being left out.
                HutsMatrix[deposit] = huts.Where(h => h.recipes.Any(r => r.refGood.good == deposit.production.good)).ToList();
            }
        }

        public void Register(ResourceDeposit deposit)
        {
            // Dictionary.Add throws ArgumentException if a deposit is already registered on the
            // same field, so each field holds at most one deposit.
            Deposits.Add(deposit.Field, deposit);
            AvailableDeposits.AddToList(deposit.Model.production.Name, deposit);
            MapService.PlaceOnGrid(deposit);
        }

        public void Unregister(ResourceDeposit deposit)
        {
            Deposits.Remove(deposit.Field);
            // The dictionary indexer throws KeyNotFoundException if no deposit with this
            // production name was ever registered.
            AvailableDeposits[deposit.Model.production.Name].Remove(deposit);
            MapService.RemoveFromGrid(deposit);
            StateService.World.deposits.Remove(deposit.Field);
        }

        void Remove(ResourceDeposit deposit)
        {
            // Unregister runs before Destroy, so the indexes, grid and world state drop the
            // deposit before its object goes away.
            Unregister(deposit);
            StateService.Stats.depositsRemoved++;
            deposit.Destroy();
        }

        public bool HasDeposit(Vector2Int field) => Deposits.ContainsKey(field);

        public ResourceDeposit GetDeposit(Vector2Int field) => Deposits[field];

        /// <summary>
        /// Uses the straight-line distance between centers and is inclusive: a hut with maxDistance
        /// 10 reaches a deposit exactly 10 units away.
        /// </summary>
        public bool InDistance(GathererHut hut, ResourceDeposit deposit) => Vector3.Distance(hut.Center, deposit.Center) <= hut.model.maxDistance;

        public bool HasDeposit(int id) => Deposits.Values.Any(d => d.Id == id);

        /// <summary>
        /// Lookups by id scan every deposit. First throws InvalidOperationException when none
        /// matches, so call HasDeposit(id) first.
        /// </summary>
        public ResourceDeposit GetDeposit(int id) => Deposits.Values.First(d => d.Id == id);

        // every deposit of the same kind gets the priority
        public void ChangeGlobalPriorityTo(ResourceDeposit deposit, int newValue)
        {
            // Deposits are matched by model, so the given deposit itself is included in the
            // update.
            foreach (var other in Deposits.Values.Where(d => d.Model == deposit.Model))
            {
                ChangePriorityTo(other, newValue);
            }
        }

        public void ChangePriorityTo(ResourceDeposit deposit, int newValue) => deposit.state.priority = newValue;
    }
}
