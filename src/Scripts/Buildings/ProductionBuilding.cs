using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UniRx;

namespace Rendania.Buildings
{
    public abstract class ProductionBuilding : UpgradableBuilding
    {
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

        protected virtual void UpdateWorkersIndicator() =>
            ProductionView.ShowWorkers(BuildingState.finished && Workplaces.Length > 0 && CountWorkers() == 0);

        protected override void OnSlowUpdate()
        {
            UpdateWorkersIndicator();

            if (!IsBuildingIdle())
            {
                UpdateProduction();
            }
        }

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

        protected override void OnRemoved()
        {
            reservedWorkplaces.Clear();
        }

        public int CountWorkers() => Workers.Count(w => w > 0);

        public int GetIndexOf(WorkplaceModel workplace) => Array.IndexOf(Workplaces, workplace);

        // a workplace that no race is allowed to take is worked by an automaton
        public bool IsWorkplaceAutomated(int index) => Workplaces[index].allowedRaces.Length == 0;

        public bool IsWorkplaceReserved(int index) => reservedWorkplaces.Contains(index);

        public void ReserveWorkplace(int index) => reservedWorkplaces.Add(index);

        public void FreeReservedWorkplace(int index) => reservedWorkplaces.Remove(index);

        public void AddWorker(int index, int villagerId)
        {
            Workers[index] = villagerId;
            OnWorkerJoined();
            UpdateWorkersIndicator();
        }

        public void RemoveWorker(int index)
        {
            Workers[index] = 0;
            OnWorkerLeft();
            UpdateWorkersIndicator();
        }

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
