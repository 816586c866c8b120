/*
 * Turns production reports into streams. The stats service is told first, then each good fires its
 * per-good amount, cycle and building subjects and the shared any-production subject. Subjects are
 * made on first ask, by a listener or by a publisher, so a listener may subscribe to a good before
 * any of it is made. Events are not replayed: only subscribers present at that moment hear them.
 */
using Rendania.Buildings;
using Rendania.Model;
using System;
using System.Collections.Generic;
using UniRx;

namespace Rendania.Services
{
    // Every finished production and every served need: counted in the stats and told to the listeners,
    // per good (the amount produced, one cycle each time), per building and per need.
    public class ProductionService : GameService, IProductionService
    {
        public Subject<BuildingProductionEvent> OnAnyProduction { get; } = new Subject<BuildingProductionEvent>();

        readonly Dictionary<string, Subject<int>> producedAmounts = new Dictionary<string, Subject<int>>();
        readonly Dictionary<string, Subject<int>> producedCycles = new Dictionary<string, Subject<int>>();
        readonly Dictionary<string, Subject<BuildingProductionEvent>> producedInBuildings = new Dictionary<string, Subject<BuildingProductionEvent>>();
        readonly Dictionary<string, Subject<int>> servedNeeds = new Dictionary<string, Subject<int>>();

        public void GoodProduced(Good good, BuildingModel building)
        {
            Serviceable.StatsService.GoodProduced(good);
            Publish(good, building);
        }

        public void GoodsProduced(IList<Good> goods, BuildingModel building)
        {
            // The whole list goes to the stats in one call, then each good is published on its
            // own, so a list of three goods counts as three cycles.
            Serviceable.StatsService.GoodsProduced(goods);
            foreach (var good in goods)
            {
                Publish(good, building);
            }
        }

        // the stats count a served need where it is served (houses, institutions)
        public void NeedServed(string need) => Get(servedNeeds, need).OnNext(1);

        public IObservable<int> OnGoodProducedAmount(string good) => Get(producedAmounts, good);

        public IObservable<int> OnGoodProducedCycles(string good) => Get(producedCycles, good);

        public IObservable<BuildingProductionEvent> OnProducedInBuilding(string good) => Get(producedInBuildings, good);

        public IObservable<int> OnNeedServed(string need) => Get(servedNeeds, need);

        void Publish(Good good, BuildingModel building)
        {
            var productionEvent = new BuildingProductionEvent { building = building, good = good };
            // The amount stream carries the good's quantity (for example 3 for a cycle making
            // three of a good), while the cycles stream gets 1 for the same event.
            Get(producedAmounts, good.name).OnNext(good.amount);
            Get(producedCycles, good.name).OnNext(1);
            Get(producedInBuildings, good.name).OnNext(productionEvent);
            OnAnyProduction.OnNext(productionEvent);
        }

        static Subject<T> Get<T>(Dictionary<string, Subject<T>> subjects, string name)
        {
            // A missing name gets a new subject on demand, and nothing ever removes one.
            if (!subjects.ContainsKey(name))
            {
                subjects[name] = new Subject<T>();
            }

            return subjects[name];
        }
    }
}
