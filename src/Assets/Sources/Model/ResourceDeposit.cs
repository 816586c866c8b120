using Rendania.Model;
using UnityEngine;

namespace Rendania.MapObjects
{
    // A deposit that gatherers of a hut gather from, one at a time, until its charges run out.
    public class ResourceDeposit : GameMB
    {
        [SerializeField] private ResourceDepositModel model;

        public ResourceDepositState state;
        private int gatherer;

        public ResourceDepositModel Model => model;
        public Vector2Int Field => Position.ToGrid();
        public bool IsTaken => gatherer > 0;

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
