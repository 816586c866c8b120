/*
 * Progress record shared by orders: start and completion times, start, compliance and completion
 * flags, plus one ObjectiveState per objective.
 */
using Rendania.Model.Orders;
using Rendania.Services;

namespace Rendania.Model.Orders
{
    public class BaseOrderState
    {
        public float startTime;
        public float completedTime;
        public bool started;
        public bool complied;
        public bool completed;
        public bool anyObjectiveTimed;
        public ObjectiveState[] objectives;
    }
}
