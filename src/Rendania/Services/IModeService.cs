/*
 * Declares interaction modes as seven read-only boolean reactive properties plus a change stream.
 * The modes are driven by eleven void notifications from UI and gameplay events. The interface
 * also inherits IGameService and IBackable.
 */
using System;
using UniRx;

namespace Rendania.Services
{
    public interface IModeService : IGameService, IBackable
    {
        /// <summary>
        /// Emits Unit, so subscribers learn only that a change happened and must read the
        /// properties below to see which mode is active.
        /// </summary>
        IObservable<Unit> OnModeChange { get; }

        /// <summary>
        /// IReadOnlyReactiveProperty lets callers read Value and subscribe but not set it, so
        /// through this interface modes change only via the notification methods.
        /// </summary>
        IReadOnlyReactiveProperty<bool> Idle { get; }
        IReadOnlyReactiveProperty<bool> FireMode { get; }
        IReadOnlyReactiveProperty<bool> RaceMode { get; }
        IReadOnlyReactiveProperty<bool> HarvestMode { get; }
        IReadOnlyReactiveProperty<bool> BuildingConstructionMode { get; }
        IReadOnlyReactiveProperty<bool> BuildingMovingMode { get; }
        IReadOnlyReactiveProperty<bool> BuildingDestructionMode { get; }

        void RaceButtonClicked();
        void FireButtonClicked();
        void BuildingPanelShown();
        void ConstructionCategoryClicked();
        void ConstructionStarted();
        void ConstructionCompleted();
        void MoveBuildingButtonClicked();
        void BuildingDestructionButtonClicked();
        void MonitorAlertClicked();
        void HarvestSlotSelected();
        void HarvestSlotUnselected();
    }
}
