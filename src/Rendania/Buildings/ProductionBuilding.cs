using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UniRx;

namespace Rendania.Buildings
{
    public abstract class ProductionBuilding : UpgradableBuilding
    {
        /// <summary>
        /// Reserved workplace indices; not part of the state, so they start empty after a load.
        /// </summary>
        readonly HashSet<int> reservedWorkplaces = new HashSet<int>();

        // workplace and production multiplier of every finished production
        public readonly Subject<(int workplace, int multiplier)> OnProductionFinished = new Subject<(int, int)>();

        public abstract string Profession { get; }
        public abstract int[] Workers { get; }
        public abstract WorkplaceModel[] Workplaces { get; }
        public abstract ProductionBuildingState ProductionBuildingState { get; }
        protected abstract ProductionBuildingView ProductionView { get; }

        public BuildingTagModel[] Tags => BuildingModel.tags;

        public abstract void UpdateProduction();
        protected abstract bool IsBuildingIdle();

        protected virtual void OnWorkerJoined() { }
        protected virtual void OnWorkerLeft() { }

        /// <summary>
        /// The icon shows only for a finished building that has workplaces and nobody working.
        /// </summary>
        protected virtual void UpdateWorkersIndicator() =>
            ProductionView.ShowWorkers(BuildingState.finished && Workplaces.Length > 0 && CountWorkers() == 0);

        protected override void OnSlowUpdate()
        {
            UpdateWorkersIndicator();

            // Production advances only while the building is not idle.
            if (!IsBuildingIdle())
            {
                UpdateProduction();
            }
        }

        /// <summary>
        /// Only living workers are highlighted.
        /// </summary>
        protected override void OnPicked()
        {
            foreach (var worker in Workers)
            {
                if (GameMB.VillagersService.IsAlive(worker))
                {
                    GameMB.VillagersService.GetVillager(worker).ShowPicked();
                }
            }
        }

        /// <summary>
        /// Reservations do not survive removal.
        /// </summary>
        protected override void OnRemoved()
        {
            reservedWorkplaces.Clear();
        }

        /// <summary>
        /// Villager ids are positive; 0 marks an empty slot.
        /// </summary>
        public int CountWorkers() => Workers.Count(w => w > 0);

        /// <summary>
        /// -1 when the workplace does not belong to this building.
        /// </summary>
        public int GetIndexOf(WorkplaceModel workplace) => Array.IndexOf(Workplaces, workplace);

        // a workplace that no race is allowed to take is worked by an automaton
        public bool IsWorkplaceAutomated(int index) => Workplaces[index].allowedRaces.Length == 0;

        public bool IsWorkplaceReserved(int index) => reservedWorkplaces.Contains(index);

        public void ReserveWorkplace(int index) => reservedWorkplaces.Add(index);

        public void FreeReservedWorkplace(int index) => reservedWorkplaces.Remove(index);

        /// <summary>
        /// The slot is set before OnWorkerJoined runs, so overrides already see the new worker.
        /// </summary>
        public void AddWorker(int index, int villagerId)
        {
            Workers[index] = villagerId;
            OnWorkerJoined();
            UpdateWorkersIndicator();
        }

        public void RemoveWorker(int index)
        {
            // 0 frees the slot before OnWorkerLeft runs.
            Workers[index] = 0;
            OnWorkerLeft();
            UpdateWorkersIndicator();
        }

        // the workers of a removed workplace (each in the role that works at a T) lose their profession
        protected void ClearWorkers<T>() where T : ProductionBuilding
        {
            foreach (var worker in Workers)
            {
                if (worker > 0)
                {
                    GetVillagerRole<WorkplaceRole<T>>(worker).ReactToRemovedWorkplace();
                }
            }
        }

        // advances every started production at its rate and shows whether any is still running
        protected void UpdateProductions(IEnumerable<ProductionState> productions, Func<ProductionState, float> rateOf)
        {
            foreach (var production in productions)
            {
                if (production.WasStarted && !production.IsFinished)
                {
                    production.Update(GameMB.GameTime, rateOf(production));
                }
            }

            // Checked after the update, so a production that just finished no longer counts as
            // running.
            ProductionView.UpdateProduction(productions.Any(p => p.WasStarted && !p.IsFinished));
        }

        // a finished product counts as produced, and the listeners learn which workplace finished it
        protected void ReportProduction(Good product, int workplace, int multiplier)
        {
            GameMB.ProductionService.GoodProduced(product, BuildingModel);
            OnProductionFinished.OnNext((workplace, multiplier));
        }

        /// <summary>
        /// E.g. base 10 and 5 from effects give 15.
        /// </summary>
        protected int GetStorageCapacity(int baseCapacity) =>
            baseCapacity + GameMB.EffectsService.GetBuildingStorageCapacity(BuildingModel.Name);

        // the allowed ingredient of a set, by priority, that is already in the building or in the main storage
        protected Good? FindIngredient(IngredientState[] set, GoodsCollection ingredientsStorage)
        {
            // Ties in priority keep the set's order; null when no allowed ingredient is at hand in
            // either place.
            foreach (var ingredient in set.Where(i => i.allowed).OrderByDescending(i => i.priority))
            {
                if (ingredientsStorage.Contains(ingredient.good) || GameMB.StorageService.Main.IsAvailable(ingredient.good))
                {
                    return ingredient.good;
                }
            }

            return null;
        }

        // drops the production started at a workplace, for the buildings that keep one per workplace
        public virtual void CancelProduction(int workplace) { }

        /// <summary>
        /// Iterates a copy, as removing a cart may change the list; only carts still alive are
        /// removed.
        /// </summary>
        public void ClearCarts()
        {
            foreach (var id in ProductionBuildingState.carts.ToList())
            {
                if (GameMB.CartsService.IsAlive(id))
                {
                    GameMB.CartsService.RemoveCartFrom(GameMB.CartsService.GetCart(id).model, this);
                }
            }
        }
    }
}
