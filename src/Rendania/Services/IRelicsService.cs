/*
 * Carries relic highlight requests and releases as Subjects, and finds the glade object state for
 * a request.
 */
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    public interface IRelicsService : IGameService
    {
        Subject<RelicsHighlightRequest> OnRelicsHighlightRequested { get; }
        Subject<RelicsHighlightRequest> OnRelicsHighlightReleased { get; }

        GladeObjectState FindRelicFor(RelicsHighlightRequest request);
    }
}
