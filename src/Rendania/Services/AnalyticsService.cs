using Cysharp.Threading.Tasks;
using Rendania.Services.Analytics;

namespace Rendania.Services
{
    // The meta layer's analytics: the sender the build calls for (Kinesis, or the debug log) and the menu-side
    // event groups. The game's own groups live in the game analytics service.
    public class AnalyticsService : MetaService, IAnalyticsService
    {
        public IAnalyticsSender Sender { get; private set; }
        public FunnelAnalytics Funnel { get; private set; }
        public VotingAnalytics Voting { get; private set; }

        /// <summary>
        /// Records carry the meta state's game id and session and need the identity, so both load
        /// first.
        /// </summary>
        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.MetaStateService,
            Serviceable.IdentityService
        };

        protected override UniTask OnLoading()
        {
            // All groups share this one sender, so their events go into one batch.
            Sender = AnalyticsSenderFactory.CreateSender(Serviceable.Build, Serviceable.Settings.analyticsConfig);
            Funnel = new FunnelAnalytics(Sender);
            Voting = new VotingAnalytics(Sender);
            return base.OnLoading();
        }

        public void ForceFlush()
        {
            // Does nothing until the identity is ready or while the batch is empty.
            Sender.ForceFlush();
        }

        public override void OnDestroy()
        {
            // Sender is null if OnLoading never ran.
            Sender?.Dispose();
            base.OnDestroy();
        }
    }
}
