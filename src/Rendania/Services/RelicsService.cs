using System.Linq;
using Rendania.Buildings;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    // Glade events: the highlight requests of relics, and the relic still hidden in a glade that fits a request.
    public class RelicsService : GameService, IRelicsService
    {
        /// <summary>
        /// the released subject ends a highlight that was requested with the same request.
        /// </summary>
        public Subject<RelicsHighlightRequest> OnRelicsHighlightRequested { get; } = new Subject<RelicsHighlightRequest>();
        public Subject<RelicsHighlightRequest> OnRelicsHighlightReleased { get; } = new Subject<RelicsHighlightRequest>();

        // the nearest one to the settlement's origin
        public GladeObjectState FindRelicFor(RelicsHighlightRequest request) => Serviceable.GladesService.Glades
            .Where(g => !g.wasDiscovered)
            .OrderBy(Serviceable.GladesService.GetDistanceToOrigin)
            .SelectMany(g => g.relics)
            .FirstOrDefault(r => Fits(Serviceable.Settings.GetRelic(r.name), request));

        /// <summary>
        /// a relic fits if it is a glade event, is dangerous when only dangerous ones are asked
        /// for, and has the asked label unless that is null. The search returns null when none
        /// fits.
        /// </summary>
        bool Fits(RelicModel relic, RelicsHighlightRequest request) =>
            relic.isGladeEvent
            && (!request.dangerousOnly || relic.IsDangerous)
            && (request.label == null || request.label == relic.label);
    }
}
