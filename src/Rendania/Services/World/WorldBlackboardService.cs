/*
 * Serves as a shared event hub for the world scene: it holds only reactive streams that services
 * and views publish to and subscribe on. There is no logic here, so emission order and timing come
 * entirely from the callers; for example, SetAsCity pushes OnNewCity, and the influence, calendar
 * and map services react to the cycle-end streams.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public class WorldBlackboardService : Service, IWorldBlackboardService
    {
        /// <summary>
        /// Unlike the plain subjects, this holds the currently picked caravan and hands its current
        /// value to each new subscriber.
        /// </summary>
        public ReactiveProperty<EmbarkCaravanState> PickedCaravan { get; } = new();
        public Subject<Vector3Int> OnPointerMovedOnField { get; } = new();
        public Subject<Vector3Int> OnFieldClicked { get; } = new();
        public Subject<WorldField> OnPlayableFieldClicked { get; } = new();
        public Subject<WorldField> OnCapitalFieldClicked { get; } = new();
        public Subject<WorldField> OnEventFieldClicked { get; } = new();
        public Subject<Unit> OnFieldPreviewShown { get; } = new();
        public Subject<Unit> OnFieldPreviewClosed { get; } = new();
        public Subject<Unit> OnWorldEnabled { get; } = new();
        public Subject<Unit> OnCapitalEnabled { get; } = new();
        public Subject<Unit> OnCapitalClosed { get; } = new();
        public Subject<Unit> CycleEndAnimationRequested { get; } = new();
        public Subject<Unit> CycleEndingEnded { get; } = new();
        public Subject<Unit> CycleEndRequested { get; } = new();
        /// <summary>
        /// WorldCalendarService and WorldMapService both reset their cycle state on this; as
        /// separate subscribers, they run in subscription order.
        /// </summary>
        public Subject<Unit> CycleEnded { get; } = new();
        /// <summary>
        /// InfluencesService pays rewards and rebuilds the influence scores when this fires.
        /// </summary>
        public Subject<Unit> CycleEndingStarted { get; } = new();
        public Subject<Unit> CycleEndingPlayableStarted { get; } = new();
        public Subject<Unit> FactionsMovesCompleted { get; } = new();
        public Subject<bool> CapitalUpgradePanelRequested { get; } = new();
        public Subject<Unit> CapitalUpgradePanelClosed { get; } = new();
        public Subject<Unit> CycleEndPopupClosed { get; } = new();
        public Subject<bool> DailyChallengePopupRequested { get; } = new();
        public Subject<bool> CustomGamePopupRequested { get; } = new();
        public Subject<CapitalUpgradePreviewRequest> CapitalUpgradPreviewRequested { get; } = new();
        public Subject<CapitalUpgradeModel> CapitalUpgradeRequested { get; } = new();
        public Subject<CapitalUpgradeModel> CapitalUpgradeUnlocked { get; } = new();
        /// <summary>
        /// WorldMapService.SetAsCity raises this after the city is stored in the world state.
        /// </summary>
        public Subject<WorldCityState> OnNewCity { get; } = new();
        public Subject<Unit> OnMapRegenerated { get; } = new();
        public Subject<Unit> OnWorldMenuRequested { get; } = new();
        public Subject<Unit> EventsDebugRespawnRequested { get; } = new();
        public Subject<Unit> MapDebugRefreshRequested { get; } = new();
    }
}
