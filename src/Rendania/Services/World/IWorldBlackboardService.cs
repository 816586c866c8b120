/*
 * Declares a shared event hub for the world map. One component calls OnNext on a subject such as
 * OnFieldClicked, and each subscriber reacts, so senders and receivers need no reference to each
 * other. Subjects store no value, so a subscriber only sees events raised after it subscribes.
 * PickedCaravan is a ReactiveProperty instead and keeps the latest value.
 */
using UniRx;
using UnityEngine;
using Rendania.Model.State;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using QFSW.QC;

namespace Rendania.Services.World
{
    /// <summary>
    /// Service used by all the other services to communicate, e.g: if capital is clicked.
    /// </summary>
    public interface IWorldBlackboardService : IService
    {
        /// <summary>
        /// Holds the currently picked caravan; UniRx hands its current value to each new subscriber
        /// as soon as it subscribes.
        /// </summary>
        ReactiveProperty<EmbarkCaravanState> PickedCaravan { get; }

        Subject<Vector3Int> OnPointerMovedOnField { get; }
        /// <summary>
        /// Carries the raw clicked position, the same Vector3Int key the map service uses for
        /// fields; the subjects that follow carry a WorldField instead.
        /// </summary>
        Subject<Vector3Int> OnFieldClicked { get; }
        Subject<WorldField> OnPlayableFieldClicked { get; }
        Subject<WorldField> OnCapitalFieldClicked { get; }
        Subject<WorldField> OnEventFieldClicked { get; }
        Subject<Unit> OnFieldPreviewShown { get; }
        Subject<Unit> OnFieldPreviewClosed { get; }
        Subject<Unit> OnWorldEnabled { get; }
        Subject<Unit> OnCapitalEnabled { get; }
        Subject<Unit> OnCapitalClosed { get; }
        Subject<Unit> CycleEndAnimationRequested { get; }
        Subject<Unit> CycleEndingEnded { get; }
        Subject<Unit> CycleEndRequested { get; }
        Subject<Unit> CycleEnded { get; }
        Subject<Unit> CycleEndingStarted { get; }
        Subject<Unit> CycleEndingPlayableStarted { get; }
        Subject<Unit> FactionsMovesCompleted { get; }
        Subject<bool> CapitalUpgradePanelRequested { get; }
        Subject<Unit> CapitalUpgradePanelClosed { get; }
        Subject<Unit> CycleEndPopupClosed { get; }
        Subject<bool> DailyChallengePopupRequested { get; }
        Subject<bool> CustomGamePopupRequested { get; }
        Subject<CapitalUpgradePreviewRequest> CapitalUpgradPreviewRequested { get; }
        Subject<CapitalUpgradeModel> CapitalUpgradeRequested { get; }
        Subject<CapitalUpgradeModel> CapitalUpgradeUnlocked { get; }
        Subject<WorldCityState> OnNewCity { get; }
        Subject<Unit> OnMapRegenerated { get; }
        Subject<Unit> OnWorldMenuRequested { get; }
        Subject<Unit> EventsDebugRespawnRequested { get; } 
        Subject<Unit> MapDebugRefreshRequested { get; } 
    }
}
