/*
 * Base for characters moved by a NavMeshAgent along paths planned by an A* Seeker. GoTo asks the
 * seeker for a path, then sets each waypoint in turn as the agent's destination and waits for
 * arrival, showing the walking animation meanwhile. Every frame the pose is copied into the
 * actor's state, and RestorePose puts the agent back at that pose after loading.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Pathfinding;
using UnityEngine;
using UnityEngine.AI;

namespace Rendania.Characters
{
    public abstract class Actor : LogableMB
    {
        public NavMeshAgent navAgent;
        public Seeker seeker;

        public abstract ActorView ActorView { get; }
        public abstract ActorState ActorState { get; }

        public int Id => ActorState.id;

        protected abstract void OnPicked();

        public void Pick()
        {
            OnPicked();
        }

        public virtual float GetSpeedFactor() => 1f;

        // an actor that lost the navigation mesh can't take any task until it is back on it
        public bool IsNotConfused() => navAgent.isOnNavMesh;

        protected void RestorePose()
        {
            // Warp places the agent on the saved spot directly, without walking there.
            navAgent.Warp(ActorState.position);
            transform.rotation = ActorState.rotation;
        }

        private void LateUpdate()
        {
            // Copied every frame, so the state always holds the latest pose for saving.
            ActorState.position = transform.position;
            ActorState.rotation = transform.rotation;
        }

        // walks the map's A* path there, node by node, and the last step to the destination itself
        public async UniTask GoTo(Vector3 destination, CancellationToken token)
        {
            var waypoints = await FindPath(destination, token);
            navAgent.isStopped = false;
            ActorView.ShowWalking(true);

            try
            {
                foreach (var waypoint in waypoints)
                {
                    navAgent.SetDestination(waypoint);
                    // Each waypoint waits for arrival. A canceled token ends the walk with an
                    // OperationCanceledException, and the finally block below still runs.
                    await UniTask.WaitUntil(HasArrived, cancellationToken: token);
                }
            }
            finally
            {
                // The view is left alone once the actor is destroyed.
                if (!Destroyed)
                {
                    ActorView.ShowWalking(false);
                }
            }
        }

        private async UniTask<List<Vector3>> FindPath(Vector3 destination, CancellationToken token)
        {
            Path found = null;
            seeker.StartPath(transform.position, destination, p => found = p);
            // The seeker answers by callback, so the wait polls until the path has arrived.
            await UniTask.WaitUntil(() => found != null, cancellationToken: token);

            // On a path error, only the destination remains, and the agent heads straight for it.
            var waypoints = found.error ? new List<Vector3>() : found.vectorPath;
            waypoints.Add(destination);
            return waypoints;
        }

        public async UniTask GoTo(Pose pose, CancellationToken token)
        {
            await GoTo(pose.position, token);
            // The rotation is set only after arrival.
            transform.rotation = pose.rotation;
        }

        private bool HasArrived()
        {
            // Arrival requires a computed path and the agent being within its stopping distance.
            return !navAgent.pathPending && navAgent.remainingDistance <= navAgent.stoppingDistance;
        }

        public void Hide()
        {
            ActorView.Hide();
        }
    }
}
