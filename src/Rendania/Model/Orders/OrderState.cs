/*
 * Saved state of one live order. It extends the shared progress with identity, variant index,
 * seed, difficulty, visibility flags, failure timing and the list of offered picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Rendania.Model.Orders
{
    public class OrderState : BaseOrderState, IPickState
    {
        public string model;
        public string tierModel;
        public int setIndex;
        public int seed;
        public OrderDifficulty difficulty;
        public int id;
        public bool picked;
        public bool seen;
        public bool tracked;
        // * failable
        public bool shouldBeFailable;
        public float timeLeft;
        public bool isFailed;

        public List<OrderPickState> picks;

        [JsonIgnore] public int Id => id;
        [JsonIgnore] public PickStateType Type => PickStateType.Order;
        /// <summary>
        /// Counts only picks not marked failed, so failed options drop out of the count.
        /// </summary>
        [JsonIgnore] public int OptionsAmount => picks.Count(o => !o.failed);
    }
}
