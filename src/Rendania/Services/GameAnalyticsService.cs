/*
 * Builds the settlement's analytics groups while the service loads and gives each one the sender
 * taken from the meta layer's analytics service. It keeps every group in one list so they can be
 * handled together. Five groups are also exposed as properties, while the yearly and funnel groups
 * live only in the list. Init runs on every group through a loading callback, and Dispose runs on
 * every group when the service is destroyed.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Services.Analytics;

namespace Rendania.Services
{
    // The settlement's analytics event groups, handed the meta layer's sender. The groups that listen to the game
    // start listening once the game services are all loaded, before the game starts.
    public class GameAnalyticsService : GameService, IGameAnalyticsService
    {
        public GameResultAnalytics GameResult { get; private set; }
        public GameStartAnalytics GameStart { get; private set; }
        public BuildingsAnalytics Buildings { get; private set; }
        public CornerstonesAnalytics Cornerstones { get; private set; }
        public OrdersAnalytics Orders { get; private set; }

        /// <summary>
        /// Holds the seven groups in creation order, and Init and Dispose walk them in that order.
        /// The yearly and funnel groups have no property, so they are reached only through this
        /// list.
        /// </summary>
        private readonly List<GameBaseAnalytics> all = new List<GameBaseAnalytics>();

        protected override UniTask OnLoading()
        {
            var sender = Serviceable.AnalyticsService.Sender;
            GameResult = Add(new GameResultAnalytics(sender));
            GameStart = Add(new GameStartAnalytics(sender));
            Buildings = Add(new BuildingsAnalytics(sender));
            Cornerstones = Add(new CornerstonesAnalytics(sender));
            Orders = Add(new OrdersAnalytics(sender));
            Add(new YearlyAnalytics(sender));
            Add(new GameFunnelAnalytics(sender));

            // Init waits in a callback instead of running here, so it never starts before all
            // seven groups exist. The lambda reads the list only when the callback fires.
            AddServicesLoadingCallback(() => all.ForEach(a => a.Init()));
            return base.OnLoading();
        }

        /// <summary>
        /// Records the group in the list and returns it, so a single call both registers a group
        /// and fills its property.
        /// </summary>
        private T Add<T>(T analytics) where T : GameBaseAnalytics
        {
            all.Add(analytics);
            return analytics;
        }

        public override void OnDestroy()
        {
            all.ForEach(a => a.Dispose());
            base.OnDestroy();
        }
    }
}
