/*
 * Base lifecycle for services. Load marks loading as started, asks the subclass for its
 * dependencies, polls every Update frame until each of them reports Loaded, runs the subclass's
 * OnLoading, then sets Loaded and runs the queued callbacks. Cancellation ends Load quietly, and
 * other exceptions are logged. In both cases Loaded stays false, so services depending on this one
 * keep waiting. OnDestroy and ResetDisposables cancel the destroy token and dispose the
 * subscriptions owned by the service.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UniRx;

namespace Rendania.Services
{
    public abstract class Service : Serviceable, IService
    {
        /// <summary>
        /// Filled when Load starts; AreDependenciesLoaded reads it while waiting.
        /// </summary>
        IService[] dependencies;

        public bool Loaded { get; private set; }
        public bool LoadingStarted { get; private set; }


        protected CancellationToken DestroyToken => destroyCancellationSource.Token;


        /// <summary>
        /// Actions registered before loading finishes; they run once, in order of registration.
        /// </summary>
        readonly List<Action> loadingCallbacks = new List<Action>();

        protected CancellationTokenSource destroyCancellationSource = new CancellationTokenSource();
        protected CompositeDisposable destroyDisposables = new CompositeDisposable();

        public virtual void OnDestroy()
        {
            destroyCancellationSource.Cancel();
            destroyDisposables.Dispose();
        }


        protected virtual IService[] GetDependencies() => new IService[] { };


        protected virtual UniTask OnLoading() => UniTask.CompletedTask;


        /// <summary>
        /// Meant to be called once per instance; with assertions enabled, a second call fails the
        /// asserts.
        /// </summary>
        public async UniTask Load()
        {
            if (DebugModes.Assertions) UnityEngine.Assertions.Assert.IsFalse(Loaded);
            if (DebugModes.Assertions) UnityEngine.Assertions.Assert.IsFalse(LoadingStarted);

            try
            {
                LoadingStarted = true;
                CacheDependencies();
                await WaitForDependencies();
                await ExecuteLoad();
            }
            catch (Exception e)
            {
                // Cancellation, for example through the controller token while waiting, returns
                // without logging and leaves Loaded false.
                if (e is OperationCanceledException)
                    return;

                Log.Exception(e);
            }
        }

        async UniTask WaitForDependencies()
        {
            // The condition is checked once per Update frame and stops when the controller's token
            // is cancelled.
            await UniTask.WaitUntil(AreDependenciesLoaded, PlayerLoopTiming.Update, Serviceable.Controller.GetToken());
        }

        async UniTask ExecuteLoad()
        {
            var startTime = DateTime.UtcNow;
            Log.Info("[Loading] Start: " + GetType().Name);
            await OnLoading();
            Log.Info($"[Loading] Finished: {GetType().Name} in {(DateTime.UtcNow - startTime).TotalMilliseconds} ms");
            LoadingFinished();
        }

        void LoadingFinished()
        {
            Loaded = true;
            // The callbacks are copied and the list cleared before running them, so a callback
            // that adds or removes callbacks does not change the list being iterated, and each
            // queued action runs only once.
            var callbacks = new List<Action>(loadingCallbacks);
            loadingCallbacks.Clear();
            callbacks.ForEach((Action action) =>
            {
                action();
            });
        }

        public void AddLoadingCallback(Action action)
        {
            // Once loading has finished, the action runs immediately instead of waiting in the
            // queue.
            if (Loaded && action != null)
            {
                action();
                return;
            }
            loadingCallbacks.Add(action);
        }

        public void RemoveLoadingCallback(Action action)
        {
            loadingCallbacks.Remove(action);
        }


        // HELPERS


        bool AreDependenciesLoaded() => dependencies.All(s => s.Loaded);

        void CacheDependencies()
        {
            dependencies = GetDependencies();
        }

        /// <summary>
        /// Cancels and disposes the current token and subscriptions, then installs fresh ones so
        /// new subscriptions can be registered; callers that still hold the old DestroyToken see it
        /// cancelled.
        /// </summary>
        protected void ResetDisposables()
        {
            destroyCancellationSource.Cancel();
            destroyCancellationSource = new CancellationTokenSource();
            destroyDisposables.Dispose();
            destroyDisposables = new CompositeDisposable();
        }
    }
}
