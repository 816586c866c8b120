// Stand-in for Unity's UnityEngine.AI. No navigation mesh is built: an agent stands on the ground plane and walks
// straight to its destination at its speed, on the frame loop's game time.
using System;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool hasPath;
        bool stopped;
        Action step;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isOnNavMesh => true;
        public bool pathPending => false;
        public Vector3 velocity { get; private set; }

        public bool isStopped
        {
            get => stopped;
            set
            {
                stopped = value;
                if (stopped)
                    velocity = Vector3.zero;
            }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            if (step == null)
            {
                step = Step;
                FrameLoop.Updating += step;
                Destroyed += () => FrameLoop.Updating -= step;
            }
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            velocity = Vector3.zero;
            return true;
        }

        void Step()
        {
            if (!hasPath || stopped || !isActiveAndEnabled)
            {
                velocity = Vector3.zero;
                return;
            }
            var position = transform.position;
            var toTarget = destination - position;
            var distance = toTarget.magnitude;
            var move = speed * Time.deltaTime;
            if (distance <= Mathf.Max(move, stoppingDistance))
            {
                transform.position = distance <= stoppingDistance ? position : destination;
                velocity = Vector3.zero;
                hasPath = false;
                return;
            }
            // The agent goes to full speed at once and its rotation is left alone in this stub,
            // whereas Unity's agent speeds up by its acceleration and turns toward its path.
            velocity = toTarget / distance * speed;
            transform.position = position + toTarget / distance * move;
        }
    }
}
