/*
 * Each task serves the construction that the finder returns. If a cost good is still missing, the
 * builder reserves the amount, carries it from the main storage and delivers it. Once all goods
 * are delivered, it goes to the construction and works until the building is finished or no longer
 * available. Reservations and the builders and villagersInside counters are undone in finally
 * blocks, so canceled tasks leave them balanced.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // The default profession: brings construction goods to constructions and builds them.
    public class Builder : Role
    {
        private readonly BuilderState state;

        public Builder(Villager villager) : base(villager)
        {
            // A new builder creates and registers its own state; the other constructor takes one
            // from a save.
            state = new BuilderState { id = villager.Id };
            StateService.Register(state);
        }

        public Builder(Villager villager, BuilderState state) : base(villager)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var construction = BuildingsFinderService.FindBuildingForConstruction();
            if (construction == null)
            {
                return;
            }

            var good = FindMissingGood(construction);
            if (!good.IsNone())
            {
                // Reserving before the trip keeps other builders from fetching the same amount.
                construction.BuildingState.deliveredGoods.Reserve(good);
                Run(() => Deliver(construction, good));
                return;
            }

            // With nothing to bring and not everything delivered (goods still on their way, or
            // none in the main storage), no task is started.
            if (construction.AllGoodsDelivered())
            {
                Run(() => Construct(construction));
            }
        }

        // a construction good that is neither delivered nor on its way, and that the main storage has
        private Good FindMissingGood(Building construction)
        {
            foreach (var good in ConstructionService.GetConstructionCostFor(construction.BuildingModel))
            {
                // Example: 5 unreserved places and 3 in the main storage give Good(name, 3). With
                // 0 in storage, the next cost good is tried.
                var missing = construction.BuildingState.deliveredGoods.GetUnreservedSpaceLeft(good.name);
                var amount = UnityEngine.Mathf.Min(missing, StorageService.Main.GetAmount(good.name));
                if (amount > 0)
                {
                    return new Good(good.name, amount);
                }
            }

            return Good.None;
        }

        private async UniTask Deliver(Building construction, Good good)
        {
            try
            {
                await FetchFromStorage(good);
                await GoTo(construction, AnimHookType.Construction, cancellation);
            }
            finally
            {
                // The reservation is dropped whether the trip completed or was canceled, unless
                // the construction is no longer available.
                if (IsAvailable(construction))
                {
                    construction.BuildingState.deliveredGoods.ReleaseReservation(good);
                }
            }

            // Reached only after the trip completed; the carried goods then count as delivered.
            construction.Deliver(villager.state.carriedGood);
            villager.state.carriedGood = Good.None;
        }

        private async UniTask Construct(Building construction)
        {
            var buildingState = construction.BuildingState;
            // Counted from the start of the walk, and undone by the outer finally.
            buildingState.builders++;

            try
            {
                await GoTo(construction, AnimHookType.Construction, cancellation);
                buildingState.villagersInside++;
                villager.ActorView.ShowWorking(AnimHookType.Construction, true);

                try
                {
                    // Also stops when the construction becomes unavailable or the task is
                    // canceled.
                    await UniTask.WaitUntil(() => buildingState.finished || !IsAvailable(construction),
                        cancellationToken: cancellation.Token);
                }
                finally
                {
                    // The inner finally undoes only what was incremented after arrival.
                    buildingState.villagersInside--;
                    if (!villager.Destroyed)
                    {
                        villager.ActorView.ShowWorking(AnimHookType.Construction, false);
                    }
                }
            }
            finally
            {
                buildingState.builders--;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() => $"{this} building";
    }
}
