/*
 * Each mode is a ViewMode wrapping one of the seven reactive flags. HandleInput asks the current
 * mode for its successor through the shared Next table. Only on a real change does it clear the
 * old flag, set the new one, move the back registration and raise OnModeChange. Inputs come from
 * the public click and panel methods, from the building-move subjects and from a per-frame poll of
 * the race highlight key, all wired after the services load.
 */
using System;
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.Services
{
    // The view mode the player is in: idle, the fire view, the races view (also while the race highlight key is
    // held), marking trees for harvest, placing a new building, moving one, or removing buildings. HUD buttons,
    // panels and keys are its inputs, and the mode in force tells which mode comes next. While a building is being
    // placed only the end of the placing leaves the mode; the other modes are left with the back key.
    public class ModeService : GameService, IModeService
    {
        private class ViewMode : IViewMode
        {
            /// <summary>
            /// The flag this mode sets on entry and clears on exit. While modes change only through
            /// HandleInput, at most one flag is true.
            /// </summary>
            private readonly ReactiveProperty<bool> flag;
            /// <summary>
            /// All modes share Next, which receives the mode itself first, so one table serves all
            /// seven.
            /// </summary>
            private readonly Func<IViewMode, ModeInput, IViewMode> next;

            /// <summary>
            /// True for modes the back key can leave; such a mode is registered with the back
            /// service while it is current.
            /// </summary>
            public bool CanBeCancelled { get; }

            public ViewMode(ReactiveProperty<bool> flag, bool canBeCancelled, Func<IViewMode, ModeInput, IViewMode> next)
            {
                this.flag = flag;
                this.next = next;
                CanBeCancelled = canBeCancelled;
            }

            public void OnStart() => flag.Value = true;

            public void OnExit() => flag.Value = false;

            public IViewMode HandleInput(ModeInput input) => next(this, input);
        }

        public IObservable<Unit> OnModeChange => modeChanged;

        public IReadOnlyReactiveProperty<bool> Idle => idle;
        public IReadOnlyReactiveProperty<bool> FireMode => fire;
        public IReadOnlyReactiveProperty<bool> RaceMode => race;
        public IReadOnlyReactiveProperty<bool> HarvestMode => harvest;
        public IReadOnlyReactiveProperty<bool> BuildingConstructionMode => construction;
        public IReadOnlyReactiveProperty<bool> BuildingMovingMode => moving;
        public IReadOnlyReactiveProperty<bool> BuildingDestructionMode => destruction;

        private readonly Subject<Unit> modeChanged = new Subject<Unit>();
        /// <summary>
        /// Only idle starts true, matching the initial current mode.
        /// </summary>
        private readonly ReactiveProperty<bool> idle = new ReactiveProperty<bool>(true);
        private readonly ReactiveProperty<bool> fire = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> race = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> harvest = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> construction = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> moving = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> destruction = new ReactiveProperty<bool>();

        private readonly IViewMode idleMode;
        private readonly IViewMode fireMode;
        private readonly IViewMode raceMode;
        private readonly IViewMode harvestMode;
        private readonly IViewMode constructionMode;
        private readonly IViewMode movingMode;
        private readonly IViewMode destructionMode;

        private IViewMode current;
        private bool raceKeyHeld;

        public ModeService()
        {
            idleMode = new ViewMode(idle, false, Next);
            fireMode = new ViewMode(fire, true, Next);
            raceMode = new ViewMode(race, true, Next);
            harvestMode = new ViewMode(harvest, true, Next);
            constructionMode = new ViewMode(construction, false, Next);
            movingMode = new ViewMode(moving, false, Next);
            destructionMode = new ViewMode(destruction, true, Next);
            // Idle becomes current without OnStart or a back registration: its flag is already
            // true and it can't be cancelled.
            current = idleMode;
        }

        protected override UniTask OnLoading()
        {
            // The subscriptions are made from the services-loading callback rather than during
            // loading.
            AddServicesLoadingCallback(PrepareForInputs);
            return UniTask.CompletedTask;
        }

        private void PrepareForInputs()
        {
            // Both the end and the cancel of a building move arrive as ConstructionCompleted, the
            // only input that leaves the moving mode.
            Serviceable.GameBlackboardService.BuildingMoveFinished
                .Subscribe(_ => HandleInput(ModeInput.ConstructionCompleted))
                .AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.BuildingMoveCanceled
                .Subscribe(_ => HandleInput(ModeInput.ConstructionCompleted))
                .AddTo(destroyDisposables);
            // Polled every frame, but only changes reach HandleInput: holding the key sends one
            // KeyDown and releasing it sends one KeyUp.
            Serviceable.RXService.EveryUpdate()
                .Subscribe(_ => CheckRaceHighlightKey())
                .AddTo(destroyDisposables);
        }

        private void CheckRaceHighlightKey()
        {
            bool held = Serviceable.InputService.IsTriggering(Serviceable.InputConfig.RaceHighlight);
            if (held == raceKeyHeld)
                return;

            raceKeyHeld = held;
            HandleInput(held ? ModeInput.RaceHighlightKeyDown : ModeInput.RaceHighlightKeyUp);
        }

        public void RaceButtonClicked() => HandleInput(ModeInput.RaceButtonClick);
        public void FireButtonClicked() => HandleInput(ModeInput.FireButtonClick);
        public void BuildingPanelShown() => HandleInput(ModeInput.BuildingPanelShown);
        public void ConstructionCategoryClicked() => HandleInput(ModeInput.ConstructionCategoryClicked);
        public void ConstructionStarted() => HandleInput(ModeInput.ConstructionStarted);
        public void ConstructionCompleted() => HandleInput(ModeInput.ConstructionCompleted);
        public void MoveBuildingButtonClicked() => HandleInput(ModeInput.MoveBuildingClicked);
        public void BuildingDestructionButtonClicked() => HandleInput(ModeInput.BuildingDestructionButtonClicked);
        public void MonitorAlertClicked() => HandleInput(ModeInput.MonitorAlertClicked);
        public void HarvestSlotSelected() => HandleInput(ModeInput.HarvestSlotSelected);
        public void HarvestSlotUnselected() => HandleInput(ModeInput.HarvestSlotUnselected);

        /// <summary>
        /// Cancel takes any cancellable mode back to idle; idle, construction and moving ignore it.
        /// </summary>
        public void Back() => HandleInput(ModeInput.Cancel);

        private void HandleInput(ModeInput input)
        {
            var next = current.HandleInput(input);
            // An input that keeps the mode causes no exit, no flag change and no event. For
            // example, RaceHighlightKeyDown in fire mode stays in fire mode.
            if (next == current)
                return;

            current.OnExit();
            // The old mode unregisters before the switch, and the new one registers only if it can
            // be cancelled itself; going from fire to race unregisters, then registers again.
            if (current.CanBeCancelled)
                Serviceable.BackableService.Unregister(this);

            current = next;
            current.OnStart();
            if (current.CanBeCancelled)
                Serviceable.BackableService.Register(this);

            // Fires once per real change, after the flags are already updated.
            modeChanged.OnNext(Unit.Default);
        }

        private IViewMode Next(IViewMode mode, ModeInput input)
        {
            // Construction and moving ignore every input except ConstructionCompleted, which
            // returns them to idle; ConstructionStarted while moving is ignored too.
            if (mode == constructionMode || mode == movingMode)
                return input == ModeInput.ConstructionCompleted ? idleMode : mode;

            // Examples: RaceButtonClick gives race from idle, idle from race, and race from fire.
            // HarvestSlotSelected gives harvest from any other mode. ConstructionStarted goes from
            // fire or harvest straight to construction.
            return input switch
            {
                ModeInput.RaceButtonClick => Toggle(mode, raceMode),
                ModeInput.RaceHighlightKeyDown => mode == idleMode ? raceMode : mode,
                ModeInput.RaceHighlightKeyUp => mode == raceMode ? idleMode : mode,
                ModeInput.FireButtonClick => Toggle(mode, fireMode),
                ModeInput.BuildingDestructionButtonClicked => Toggle(mode, destructionMode),
                ModeInput.HarvestSlotSelected => harvestMode,
                ModeInput.HarvestSlotUnselected => mode == harvestMode ? idleMode : mode,
                ModeInput.ConstructionStarted => constructionMode,
                ModeInput.MoveBuildingClicked => movingMode,
                ModeInput.BuildingPanelShown => mode == fireMode || mode == raceMode ? idleMode : mode,
                ModeInput.ConstructionCategoryClicked or ModeInput.MonitorAlertClicked or ModeInput.Cancel
                    => mode.CanBeCancelled ? idleMode : mode,
                _ => mode
            };
        }

        /// <summary>
        /// The button of the mode in force returns to idle; from any other mode it switches
        /// straight to its own mode.
        /// </summary>
        private IViewMode Toggle(IViewMode mode, IViewMode toggled) => mode == toggled ? idleMode : toggled;
    }
}
