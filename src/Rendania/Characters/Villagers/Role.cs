/*
 * Base of villager roles. Subclasses decide in LookForNewTask what to do and hand an async task to
 * Run, which marks the role busy and awaits the task. On cancellation it logs, calls
 * OnTaskCanceled and returns any carried good to the main storage. All waits share the
 * cancellation source, which StopCurrentAction cancels and replaces. The helpers cover walking to
 * buildings and storages, timed work with its progress, and moving goods between storages and the
 * villager's carried good.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    // What a villager does for its profession. A role runs one task at a time; while it runs the villager
    // is not ready for new tasks.
    public abstract class Role : Serviceable
    {
        protected readonly Villager villager;
        protected CancellationTokenSource cancellation = new CancellationTokenSource();
        private bool isBusy;

        protected Role(Villager villager)
        {
            this.villager = villager;
        }

        public int Id => villager.Id;
        public Good CarriedGood => villager.state.carriedGood;
        protected bool IsCarrying => !villager.state.carriedGood.IsNone();

        public abstract void LookForNewTask();
        public virtual void Restore() => ReturnCarriedGood();
        public abstract string GetState();

        public virtual bool IsReadyForTask() => !isBusy;

        public virtual bool CanRest() => !isBusy;

        public virtual void StopCurrentAction()
        {
            // A fresh source replaces the cancelled one so the next task does not start already
            // cancelled.
            cancellation.Cancel();
            cancellation = new CancellationTokenSource();
        }

        public virtual void Dispose()
        {
            StopCurrentAction();
            ReturnCarriedGood();
        }

        public async UniTask GoTo(Building building, AnimHookType hook, CancellationTokenSource cancellationSource)
        {
            await villager.GoTo(building.GetHookFor(hook), cancellationSource.Token);
        }

        public async UniTask GoToNearestStorage(CancellationTokenSource cancellationSource)
        {
            await GoTo(BuildingsFinderService.FindNearestStorage(villager.Position), AnimHookType.Construction,
                cancellationSource);
        }

        protected void Run(Func<UniTask> task)
        {
            // Run does not await the task. Since RunAsync runs synchronously up to its first
            // await, isBusy is already true when Run returns.
            RunAsync(task).Forget();
        }

        private async UniTaskVoid RunAsync(Func<UniTask> task)
        {
            isBusy = true;

            try
            {
                await task();
            }
            catch (OperationCanceledException)
            {
                // the task goes with the game when the game itself is left
                if (IsGameActive)
                {
                    LogInfo($"{this} stopped: {GetState()}");
                    OnTaskCanceled();
                    // The cleanup order matters: the subclass releases its reservations first,
                    // then any good still carried goes to the main storage.
                    ReturnCarriedGood();
                }
            }
            finally
            {
                // isBusy is cleared on every outcome, so the role becomes ready again even after a
                // failed task.
                isBusy = false;
            }
        }

        protected virtual void OnTaskCanceled() { }

        public float WorkStartTime { get; private set; }
        public float WorkEndTime { get; private set; }
        /// <summary>
        /// For example, a start of 10 and an end of 20 give 0.5 at GameTime 15. A zero duration
        /// gives 0, which avoids a division by zero.
        /// </summary>
        public float WorkProgress => WorkEndTime > WorkStartTime
            ? Mathf.Clamp01((GameTime - WorkStartTime) / (WorkEndTime - WorkStartTime))
            : 0f;

        // works for the given game time, showing the activity's animation
        protected async UniTask Work(AnimHookType activity, float duration)
        {
            // The times are set before waiting so that WorkProgress starts from 0 at once.
            WorkStartTime = GameTime;
            WorkEndTime = GameTime + duration;
            villager.ActorView.ShowWorking(activity, true);

            try
            {
                // Polls game time. For example, a duration of 5 started at 100 ends on the first
                // check at 105 or later. Cancellation throws out of this wait.
                await UniTask.WaitUntil(() => GameTime >= WorkEndTime, cancellationToken: cancellation.Token);
            }
            finally
            {
                // The animation is switched off on both completion and cancellation, unless the
                // villager object is gone.
                if (!villager.Destroyed)
                {
                    villager.ActorView.ShowWorking(activity, false);
                }
            }
        }

        protected async UniTask FetchFromStorage(Good good)
        {
            var storage = StorageService.Main;
            // The good is locked under this role's Id before the walk, and Take(Id) collects that
            // locked good on arrival.
            storage.Lock(Id, good);

            try
            {
                await GoToNearestStorage(cancellation);
            }
            catch (OperationCanceledException)
            {
                // the lock goes with the game when the game itself is left
                if (IsGameActive)
                    storage.Release(Id);
                // The exception is rethrown so that RunAsync still runs its cancellation cleanup.
                throw;
            }

            villager.state.carriedGood = storage.Take(Id);
        }

        protected async UniTask DeliverToStorage()
        {
            await GoToNearestStorage(cancellation);
            StoreCarriedGood(StorageService.Main);
        }

        protected async UniTask FetchFrom(Building building, IStorage storage, Good good)
        {
            storage.Lock(Id, good);

            try
            {
                await GoTo(building, AnimHookType.Construction, cancellation);
            }
            catch (OperationCanceledException)
            {
                if (!building.Destroyed)
                {
                    // Unless the building is gone, the locked good is taken back out and stored
                    // again, which puts the reserved good back into the storage.
                    storage.Store(storage.Take(Id));
                }

                throw;
            }

            villager.state.carriedGood = storage.Take(Id);
        }

        protected void StoreCarriedGood(IStorage storage)
        {
            storage.Store(villager.state.carriedGood);
            // The carried good is cleared after storing so the same good cannot be stored twice.
            villager.state.carriedGood = Good.None;
        }

        protected void ReturnCarriedGood()
        {
            if (IsCarrying)
            {
                // Returned goods always go to the main storage, whichever storage they came from.
                StoreCarriedGood(StorageService.Main);
            }
        }

        protected void LogInfo(string message)
        {
            Log.Info(message, villager);
        }

        protected bool IsAvailable(Building building) => building != null && !building.Destroyed && !building.IsRemoved.Value;

        /// <summary>
        /// This string identifies the role in log lines such as the one in RunAsync.
        /// </summary>
        public override string ToString() => $"{villager.state.profession} {villager.state.name} [{Id}]";
    }
}
