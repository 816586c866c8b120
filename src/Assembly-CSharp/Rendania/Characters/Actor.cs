using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.State;
using UnityEngine;
using UnityEngine.AI;

namespace Rendania.Characters
{
    public abstract class Actor : LogableMB
    {
        public NavMeshAgent navAgent;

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
            navAgent.Warp(ActorState.position);
            transform.rotation = ActorState.rotation;
        }

        private void LateUpdate()
        {
            ActorState.position = transform.position;
            ActorState.rotation = transform.rotation;
        }

        public async UniTask GoTo(Vector3 destination, CancellationToken token)
        {
            navAgent.isStopped = false;
            navAgent.SetDestination(destination);
            ActorView.ShowWalking(true);

            try
            {
                await UniTask.WaitUntil(HasArrived, cancellationToken: token);
            }
            finally
            {
                if (!Destroyed)
                {
                    ActorView.ShowWalking(false);
                }
            }
        }

        public async UniTask GoTo(Pose pose, CancellationToken token)
        {
            await GoTo(pose.position, token);
            transform.rotation = pose.rotation;
        }

        private bool HasArrived()
        {
            return !navAgent.pathPending && navAgent.remainingDistance <= navAgent.stoppingDistance;
        }

        public void Hide()
        {
            ActorView.Hide();
        }
    }
}
