using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // A role done in a production building: the villager holds one of its workplaces.
    public abstract class WorkplaceRole<T> : Role where T : ProductionBuilding
    {
        protected WorkplaceRole(Villager villager, bool hired) : base(villager)
        {
            // Workplace reads villager.state.workId and workplaceIndex, so both must be set before
            // a hired role is built.
            if (hired)
            {
                Workplace.AddWorker(WorkplaceIndex, villager.Id);
            }
        }

        // none once the workplace is removed
        protected T Workplace => BuildingsService.HasBuilding(villager.state.workId) ? (T)BuildingsService.GetBuilding(villager.state.workId) : null;
        protected int WorkplaceIndex => villager.state.workplaceIndex;

        public override void Dispose()
        {
            base.Dispose();

            var workplace = Workplace;
            // The slot is cleared only if it still holds this villager, so a slot given to someone
            // else stays as it is.
            if (IsAvailable(workplace) && workplace.Workers[WorkplaceIndex] == villager.Id)
            {
                workplace.RemoveWorker(WorkplaceIndex);
            }
        }

        public void ReactToRemovedWorkplace()
        {
            // The running task is stopped before the villager is released from the profession.
            StopCurrentAction();
            VillagersService.ReleaseFromProfession(villager, false);
        }

        protected UniTask GoToWorkplace(AnimHookType hook) => GoTo(Workplace, hook, cancellation);

        // works until the production is finished, showing the activity's animation
        protected async UniTask WorkOn(ProductionState production, AnimHookType activity)
        {
            villager.ActorView.ShowWorking(activity, true);
            await UniTask.WaitUntil(() => production.IsFinished, cancellationToken: cancellation.Token);
            // Skipped on cancellation; CancelProduction switches the animation off in that case.
            villager.ActorView.ShowWorking(activity, false);
        }

        // after a canceled task: the work's animation stops and the workplace drops the production it had started
        protected void CancelProduction(AnimHookType activity)
        {
            villager.ActorView.ShowWorking(activity, false);
            if (IsAvailable(Workplace))
            {
                Workplace.CancelProduction(WorkplaceIndex);
            }
        }

        // fetches a good from the main storage and hands it over at the workplace
        protected async UniTask DeliverToWorkplace(Model.Good good, AnimHookType hook, Action<Model.Good> handOver)
        {
            await FetchFromStorage(good);
            await GoToWorkplace(hook);
            // The hand-over receives the carried good, which is then cleared from the villager.
            handOver(villager.state.carriedGood);
            villager.state.carriedGood = Model.Good.None;
        }

        // takes goods out of the building's storage to the main storage, as much as one can carry at once
        protected async UniTask UnloadFrom(BuildingStorage storage)
        {
            // Takes the whole amount of the first nonempty good; First throws if the storage holds
            // none.
            var good = storage.Goods.goods.First(g => g.Value > 0);
            await FetchFrom(Workplace, storage, new Model.Good(good.Key, good.Value));
            // Called only after the goods are in hand.
            storage.UnloadFinished();
        }

        public override string GetState() => $"{this} in {Workplace}";
    }
}
