/*
 * Groups five analytics objects, for game result, game start, buildings, cornerstones and orders,
 * behind get-only properties of one service.
 */
using Rendania.Services.Analytics;

namespace Rendania.Services
{
    public interface IGameAnalyticsService : IService
    {
        GameResultAnalytics GameResult { get; }
        GameStartAnalytics GameStart { get; }
        BuildingsAnalytics Buildings { get; }
        CornerstonesAnalytics Cornerstones { get; }
        OrdersAnalytics Orders { get; }
    }
}
