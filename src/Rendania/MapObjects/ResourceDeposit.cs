/*
 * Holds a deposit's model and saved state, and SetUp places it on the state's field. A gatherer
 * claims it with Take and frees it with Release or Harvest. Each Harvest spends one charge and,
 * once charges reach zero or below, asks DepositsService to remove it.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.MapObjects
{
    // A deposit that gatherers of a hut gather from, one at a time, until its charges run out.
    public class ResourceDeposit : MapObject
    {
        [SerializeField] private ResourceDepositModel model;

        public ResourceDepositState state;
        /// <summary>
        /// Id of the claiming villager; zero means free, and IsTaken treats only values above zero
        /// as taken.
        /// </summary>
        private int gatherer;

        public ResourceDepositModel Model => model;
        public int Id => state.id;
        public override Vector2Int Size => model.size;
        public bool IsTaken => gatherer > 0;

        public void SetUp(ResourceDepositModel model, ResourceDepositState state)
        {
            this.model = model;
            this.state = state;
            SetField(state.field);
        }

        public void Take(int villager) => gatherer = villager;

        public void Release() => gatherer = 0;

        public void Harvest()
        {
            gatherer = 0;
            state.charges--;

            if (state.charges <= 0)
            {
                DepositsService.OnDepositRemovalRequested.OnNext(this);
            }
        }
    }
}
