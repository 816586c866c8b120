/*
 * Meta service exposing an analytics sender, funnel and voting analytics, and a forced flush.
 */
using Rendania.Services.Analytics;

namespace Rendania.Services
{
    public interface IAnalyticsService : IMetaService
    {
        IAnalyticsSender Sender { get; }
        FunnelAnalytics Funnel { get; }
        VotingAnalytics Voting { get; }

        void ForceFlush();
    }
}
