/*
 * Runs queued Twitch requests once per frame and turns failures that ran out of retries into a
 * single user decision. Each frame starts every queued send without awaiting it. A failing send is
 * re-sent at once while the request allows retries, cancellation is passed to the request, and
 * other failures go to the failed queue. When no prompt is open and failures exist, an error task
 * carrying the oldest failure's message is published through the reactive property. A Retry
 * decision requeues all failed requests with fresh retry counts. Any other decision cancels
 * everything queued and calls the logout callback.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    public class TwitchRequestsManager : Serviceable
    {
        private readonly Queue<TwitchRequest> toSend = new();
        private readonly Queue<TwitchRequest> failedRequests = new();
        private readonly CompositeDisposable destroyDisposables;
        private readonly ReactiveProperty<TwitchErrorTask> ErrorTask;
        private readonly Action logoutCallback;

        public TwitchRequestsManager(
            CompositeDisposable destroyDisposables,
            ReactiveProperty<TwitchErrorTask> ErrorTask,
            Action logoutCallback
        ) {
            this.destroyDisposables = destroyDisposables;
            this.ErrorTask = ErrorTask;
            this.logoutCallback = logoutCallback;
            PrepareRoutine();
        }

        private void PrepareRoutine() {
            // The per-frame subscription is added to destroyDisposables, so disposing them stops
            // all processing.
            RXService.EveryUpdate().Subscribe(_ => UpdateRequests()).AddTo(destroyDisposables);
        }

        public void Enqueue(TwitchRequest request) {
            toSend.Enqueue(request);
        }

        private void UpdateRequests() {
            UpdateActiveRequests();
            UpdateFailedRequests();
        }

        private void UpdateActiveRequests()
        {
            // Forget starts each send without awaiting it, so all requests queued this frame start
            // in parallel.
            while (toSend.Count > 0) 
                Send(toSend.Dequeue()).Forget();
        }
        
        private void UpdateFailedRequests()
        {
            // Only one prompt is open at a time, and new failures pile up in the queue until it is
            // answered.
            if (ErrorTask.Value != null)
                return;
            if (failedRequests.Count == 0) 
                return;
            
            // Peek leaves the request queued, so it is retried or cancelled along with the rest.
            // Only the oldest failure's message is shown.
            ErrorTask.Value = CreateErrorTask(failedRequests.Peek().error);
            HandleErrorDecision().Forget();
        }

        private async UniTask HandleErrorDecision()
         {
            // Whoever completes the source must set the decision first, because the decision is
            // read right after this await.
            await ErrorTask.Value.completionSource.Task;
            if (ErrorTask.Value.decision == TwitchErrorDecision.Retry)
            {
                while (failedRequests.Count > 0)
                {
                    var request = failedRequests.Dequeue();
                    // Retry counts are reset so each requeued request gets its full set of
                    // automatic retries again.
                    request.ResetRetries();
                    toSend.Enqueue(request);
                }
                
                // Clearing the task lets a new prompt appear on a later frame if more failures
                // arrive.
                ErrorTask.Value = null;
                return;
            }
            
            // Only queued and failed requests get the cancellation. Sends already running are left
            // to finish.
            StopAllRequests();
            ErrorTask.Value = null;
            // The queues are emptied and the prompt cleared before logout runs.
            logoutCallback.Invoke();
        }

        private void StopAllRequests() {
            var exception = new OperationCanceledException();
            foreach (TwitchRequest request in toSend)
                request.TrySetException(exception);
            foreach (TwitchRequest request in failedRequests)
                request.TrySetException(exception);
            
            toSend.Clear();
            failedRequests.Clear();
        }
        
        private async UniTaskVoid Send(TwitchRequest request)
        {
            try {
                await request.Send();
            } catch (Exception e) {
                // Cancellation ends the request at once, with no retry and no prompt.
                if (e is OperationCanceledException) {
                    request.TrySetException(e);
                    return;
                }
                if (request.CanRetry()) {
                    // The retry starts a new send right away, with no delay, until CanRetry
                    // refuses.
                    Send(request).Forget();
                    return;
                }
                Log.Exception(e);
                // The stored message is what the prompt shows if this request is the oldest
                // failure.
                request.error = e.Message;
                failedRequests.Enqueue(request);
            }
        }
        
        private TwitchErrorTask CreateErrorTask(string error) => new ()
        {
            error = error,
            completionSource = new UniTaskCompletionSource()
        };
    }
    
    /// <summary>
    /// Passed between the manager and whatever answers the prompt: set the decision, then complete
    /// the source.
    /// </summary>
    public class TwitchErrorTask {
        public UniTaskCompletionSource completionSource;
        public TwitchErrorDecision decision;
        public string error;
    }
}
