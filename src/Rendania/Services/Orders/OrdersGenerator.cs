using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Orders;

namespace Rendania.Services.Orders
{
    // Draws the settlement's orders: only models that are active, unlocked, allowed in the biome, not used yet by
    // another order, and whose objectives can be picked now. An order's picks follow its seed, so they stay the same
    // however often they are asked for.
    public class OrdersGenerator : Serviceable
    {
        private BiomeOrdersConfig Config => BiomeService.Orders;

        /// <summary>
        /// Only each model's first objective set (index 0) is checked here. This uses the shared
        /// RNG, so unlike picks the result does not repeat. Returns null when no model qualifies.
        /// </summary>
        public OrderModel CreateRandomOrderFor(OrderTierModel tier)
        {
            var options = Settings.orders
                .Where(o => IsAvailable(o, tier.Name) && CanBePicked(o, 0))
                .ToList();

            return options.Count == 0 ? null : options[RNG.Int(0, options.Count)];
        }

        public List<OrderPickState> CreatePicksFor(OrderState order)
        {
            // Seeded from the order, so the same seed gives the same picks. The sequence depends
            // on the call order: one draw per qualifying model in settings order, then the
            // shuffle.
            var rng = new System.Random(order.seed);
            var options = Settings.orders
                .Where(o => IsAvailable(o, order.tierModel))
                .Select(o => CreatePick(o, order.difficulty, rng))
                .Where(p => p != null)
                .ToList()
                .ShuffleToNew(rng);

            // a timed (failable) slot offers timed orders first, any other slot the regular ones first
            return options
                .OrderBy(p => Settings.GetOrder(p.model).canBeFailed != order.shouldBeFailable)
                .Take(Config.picks)
                .ToList();
        }

        private OrderPickState CreatePick(OrderModel model, OrderDifficulty difficulty, System.Random rng)
        {
            var sets = Enumerable.Range(0, model.logicsSets.Length)
                .Where(i => (model.logicsSets[i].difficulty & difficulty) != 0 && CanBePicked(model, i))
                .ToList();

            if (sets.Count == 0)
                return null;

            return new OrderPickState
            {
                model = model.Name,
                setIndex = sets[rng.Next(sets.Count)],
            };
        }

        private bool IsAvailable(OrderModel model, string tier)
        {
            return model.isActive
                   && model.tiers.Any(t => t.Name == tier)
                   && model.IsUnlocked()
                   && !model.excludeOnBiomes.Contains(Biome)
                   && !OrdersService.Orders.Any(o => o.model == model.Name);
        }

        private bool CanBePicked(OrderModel model, int setIndex)
            => model.logicsSets.Length > setIndex && model.GetLogics(setIndex).All(l => l.CanBePicked());
    }
}
