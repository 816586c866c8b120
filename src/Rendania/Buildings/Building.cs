/*
 * Drives a map building through its whole life: interactive placing, material delivery, timed
 * construction, the finished state with a periodic update, and removal with an optional refund.
 * Subclasses supply the BuildingState, BuildingModel and BuildingView through the abstract
 * properties, and every method reads and writes that shared state. For a new building,
 * StartPlacing runs until a valid click, then ManualPlacingFinished places it on the grid and
 * starts the async Construct chain. That chain waits for goods, advances progress each frame, and
 * calls FinishConstruction, which leads to Finish. A building loaded from a save goes through
 * RestoreBuilding instead, which either resumes construction or jumps straight to Finish.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.MapObjects;
using Rendania.MapObjects.Tooltips;
using Rendania.Model;
using Rendania.Tutorial;
using Rendania.View;
using Rendania.View.Cameras;
using Rendania.WorldMap;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
    public abstract class Building : LogableMB, IMapObject, IBroadcaster
    {
        /// <summary>
        /// Period in seconds shared by the slow update interval and the material polling loop in
        /// WaitForMaterials.
        /// </summary>
        protected const float updateDelta = .5f;

        /// <summary>
        /// Entry point for villagers; the Entrance, EntranceCenter and GetHookFor values are read
        /// from this transform, and EntranceCenter flattens it to x and z.
        /// </summary>
        [SerializeField] Transform entrance;
        /// <summary>
        /// Optional; when unset, GetHookFor falls back to the bare entrance pose.
        /// </summary>
        [SerializeField] VillagersPositioner villagersPositioner;

        /// <summary>
        /// Guards against starting a second looped construction sound; ShouldStopBuildingSound
        /// clears it so a later frame with villagers inside can start the sound again.
        /// </summary>
        bool isPlayingConstructionSound;
        /// <summary>
        /// Set to true at the start of Remove, before any cleanup, so observers learn of the
        /// removal first.
        /// </summary>
        public ReactiveProperty<bool> IsRemoved { get; } = new ReactiveProperty<bool>(false);

        public abstract BuildingState BuildingState { get; }
        public abstract BuildingModel BuildingModel { get; }
        public abstract BuildingView BuildingView { get; }

        public int Id => BuildingState.id;
        public string Name => BuildingModel.Name;
        public string DisplayName => BuildingModel.displayName.Text;
        public bool IsRotated => BuildingState.rotation % 2 == 1; // rotation is 0, 1, 2 or 3
        public bool IsTraversable => BuildingModel.traversable;
        public bool BlocksSmallObjects => true;
        /// <summary>
        /// Shared by all buildings: SetUpState stores the rotation of the building just placed, and
        /// SetInitialRotation applies it to the next building being placed.
        /// </summary>
        public static int lastRotation;

        public Vector2Int Size => GetCurrentSize();
        public Vector2Int Field => BuildingState.field;
        public Vector3 Entrance => entrance.position;
        public Vector2 EntranceCenter => new Vector2(Entrance.x, Entrance.z);
        /// <summary>
        /// Uses the rotated footprint, so a 2x3 footprint puts the center 1 unit along x and 1.5
        /// units along z from Position.
        /// </summary>
        public Vector3 Center => Position + new Vector3(Size.x / 2f, 0f, Size.y / 2f);
        public int Rotation => BuildingState.rotation;
        public bool HasUpgrades => UpgradableModel != null && UpgradableModel.levels.Length > 0;
        public virtual UpgradableBuildingState UpgradableState { get; }
        public virtual UpgradableBuildingModel UpgradableModel { get; }

        #region Init

        protected virtual void OnPlacingStarted() { }
        protected virtual void OnPlacingCanceled() { }
        protected virtual void OnManualPlacingFinished() { }

        protected virtual void OnMakingCompleted() { }
        protected virtual void OnFinished() { }
        protected virtual void OnConstructionFinished() { }

        protected virtual void OnMoved() { }

        protected virtual void OnReplaced(BuildingModel replacement) { }

        public virtual bool IsMovingBlocked() => false;
        public virtual bool IsRemovingBlocked() => false;
        public virtual bool HasBlight() => false;
        public virtual BuildingBlight GetBuildingBlight() => null;

        /// <summary>
        /// Position and rotation are applied before the finished check so both branches start from
        /// the saved pose; unfinished buildings go back into construction, and finished ones are
        /// put on the grid and registered.
        /// </summary>
        protected virtual void RestoreBuilding()
        {
            SetPosition(BuildingState.position);
            BuildingView.ShowRotation(BuildingState.rotation, BuildingModel.size);

            if (!BuildingState.finished)
            {
                RestoreConstruction();
                return;
            }

            PlaceOnGrid();
            Finish();
        }

        protected abstract void Register();
        protected abstract void Unregister();
        protected abstract void OnRemoved();
        protected abstract void OnPicked();
        protected abstract void OnPlaced();
        protected abstract void RegisterState();

        /// <summary>
        /// finished and placed are set before RestoreBuilding so it takes the finished branch.
        /// AddDeliveredGoods records the full cost first, so a later refund treats the building as
        /// fully supplied.
        /// </summary>
        public void MakeBuildingCompleted()
        {
            BuildingState.finished = true;
            BuildingState.placed = true;
            AddDeliveredGoods();
            RestoreBuilding();
            OnMakingCompleted();
            RegisterState();
            FirePlacedEvents();
            OnConstructionFinished();
        }

        // the placing ends when the building is clicked down, destroyed or the cancellation is requested
        public async UniTask StartPlacing(CancellationToken cancellation = default)
        {
            // Snaps to the pointer and applies the last used rotation before the first frame, so
            // the plan never shows at a stale spot.
            SetPointerPosition();
            SetInitialRotation();
            GameMB.GameInputService.ObjectFocused(this);
            OnPlacingStarted();
            FirePlacingEvents();

            try
            {
                // A click on a spot where CanBePlaced is false does not end the loop, so only a
                // valid click finishes placing.
                while (!MB.InputService.IsWorldClicked() || !CanBePlaced())
                {
                    cancellation.ThrowIfCancellationRequested();
                    await AdjustToPlacingInput();
                }
            }
            catch (OperationCanceledException)
            {
                // When the game is no longer active, a GameStoppedException replaces the normal
                // cancel path, so no cancel events fire during shutdown.
                if (!GameMB.IsGameActive)
                {
                    throw new GameStoppedException();
                }
                // The cancellation also arrives here when the destroy token fires inside
                // AdjustToPlacingInput; it is rethrown after cleanup so the caller sees the
                // placing end.
                OnPlacingCanceled();
                FirePlacingCanceledEvents();
                GameMB.GameInputService.ObjectUnfocused(this);
                throw;
            }

            // Placing only positions the building; ManualPlacingFinished is what commits it.
            GameMB.GameInputService.ObjectUnfocused(this);
        }

        /// <summary>
        /// Commits a building at its current position, registers its state, and plays the placed
        /// sound.
        /// </summary>
        public void ManualPlacingFinished()
        {
            PlaceBuilding();
            RegisterState();
            PlayPlacedSound();
            OnManualPlacingFinished();
        }

        /// <summary>
        /// SetUpState marks the building placed before it is registered as a construction and put
        /// on the grid; the view starts at zero progress.
        /// </summary>
        private void PlaceBuilding()
        {
            BuildingView.ShowAsConstruction();
            BuildingView.UpdateConstruction(0f, BuildingModel.size);
            SetUpState();
            GameMB.BuildingsService.RegisterConstruction(this);
            PlaceOnGrid();
            OnPlaced();
            FirePlacedEvents();
            Construct().Forget(); // new processing after finishing placing
        }

        /// <summary>
        /// Unlike PlaceBuilding, this redraws goods already delivered and keeps the saved placement
        /// data, so no placed events fire and SetUpState is not called.
        /// </summary>
        protected void RestoreConstruction()
        {
            BuildingView.ShowAsConstruction();
            BuildingView.UpdateConstruction(0f, BuildingModel.size);
            BuildingView.RestoreGoods(BuildingState.deliveredGoods, Field, Size);
            GameMB.BuildingsService.RegisterConstruction(this);
            PlaceOnGrid();
            OnPlaced();
            Construct().Forget();
        }

        /// <summary>
        /// Runs SlowUpdate every updateDelta seconds. AddTo(this) ends the subscription with this
        /// component.
        /// </summary>
        protected void SetUpMainRoutine()
        {
            MB.RXService.Interval(updateDelta)
                .Subscribe(_ => SlowUpdate())
                .AddTo(this);

            // Resetting lastUpdate here makes the first GetSlowDeltaTime measure from now rather
            // than from a saved time.
            BuildingState.lastUpdate = GameMB.GameTime;
        }

        /// <summary>
        /// Game time elapsed since the previous slow tick; it is only meaningful inside
        /// OnSlowUpdate.
        /// </summary>
        protected float GetSlowDeltaTime()
        {
            return GameMB.GameTime - BuildingState.lastUpdate;
        }

        /// <summary>
        /// OnSlowUpdate runs before lastUpdate is reset, so subclasses can read the full interval
        /// through GetSlowDeltaTime.
        /// </summary>
        void SlowUpdate()
        {
            OnSlowUpdate();
            BuildingState.lastUpdate = GameMB.GameTime;
        }

        /// <summary>
        /// Replaces the delivered goods with the full construction cost, keyed by good name.
        /// </summary>
        void AddDeliveredGoods()
        {
            BuildingState.deliveredGoods.goods = GameMB.ConstructionService.GetConstructionCostFor(BuildingModel)
                .ToDictionary(g => g.name, g => g.amount);
        }

        /// <summary>
        /// Visits the ring of cells around the footprint. For example, pos (10,10), building size
        /// (2,2) and area (1,1) scan x and y from 9 to 12, which gives 16 cells. Skipping the 4
        /// footprint cells leaves 12, and cells outside the map are dropped as well.
        /// </summary>
        protected void ExecuteInArea(Vector2Int pos, Vector2Int buildingSize, Vector2Int areaSize,
            Action<Vector2Int> action)
        {
            for (int x = pos.x - areaSize.x; x < pos.x + buildingSize.x + areaSize.x; x++)
            {
                for (int y = pos.y - areaSize.y; y < pos.y + buildingSize.y + areaSize.y; y++)
                {
                    if (IsInsideGraph(x, y) && IsOutsideArea(x, y, pos, buildingSize))
                    {
                        action.Invoke(new Vector2Int(x, y));
                    }
                }
            }
        }

        /// <summary>
        /// Square area shortcut; both overloads use the current rotated size and the stored field.
        /// </summary>
        protected void ExecuteInBuildingArea(int areaSize, Action<Vector2Int> action)
        {
            ExecuteInArea(BuildingState.field, GetCurrentSize(), new Vector2Int(areaSize, areaSize), action);
        }

        protected void ExecuteInBuildingArea(Vector2Int areaSize, Action<Vector2Int> action)
        {
            ExecuteInArea(BuildingState.field, GetCurrentSize(), areaSize, action);
        }

        bool IsOutsideArea(int x, int y, Vector2Int origin, Vector2Int size)
        {
            return x < origin.x
                   || y < origin.y
                   || x >= origin.x + size.x
                   || y >= origin.y + size.y;
        }

        /// <summary>
        /// Bounds are exclusive at 0 as well as at width and height, so row 0 and column 0 are
        /// never treated as inside.
        /// </summary>
        protected bool IsInsideGraph(int x, int y)
        {
            return x > 0 && x < GameMB.MapService.Fields.width
                         && y > 0 && y < GameMB.MapService.Fields.height;
        }


        protected virtual void OnSlowUpdate() { }

        public void Unpick()
        {
            OnUnpick();
        }

        protected virtual void OnUnpick() { }

        #endregion


        #region Placing

        /// <summary>
        /// Called once per loop pass in StartPlacing, following the pointer and the rotate input
        /// between frames.
        /// </summary>
        async UniTask AdjustToPlacingInput()
        {
            SetPointerPosition();
            AdjustToRotation();
            // The destroy token makes this await throw OperationCanceledException if the building
            // is destroyed while placing.
            await UniTask.DelayFrame(0, PlayerLoopTiming.Update, GetDestroyToken());
        }

        void AdjustToRotation()
        {
            if (MB.InputService.WasTriggered(MB.InputConfig.BuildingRotation))
            {
                Rotate();
            }
        }

        void SetInitialRotation()
        {
            BuildingState.rotation = lastRotation;
            BuildingView.ShowRotation(lastRotation, BuildingModel.size);
        }

        /// <summary>
        /// A pointer outside the construction bounds leaves the building at its last in-bounds
        /// position instead of moving it.
        /// </summary>
        void SetPointerPosition()
        {
            bool inBounds = GameMB.ConstructionService.InBounds(this,
                GameMB.GameInputService.PointerRoundedPosition.Value.ToGrid());
            if (!inBounds)
            {
                return;
            }

            transform.position = GameMB.GameInputService.PointerRoundedPosition.Value;
            SetPosition(transform.position);
            // Tints the plan by placeability on every move.
            BuildingView.ShowAsPlan(CanBePlaced());
        }

        public bool CanBePlaced()
        {
            return GameMB.ConstructionService.CanPlaceOnGrid(this);
        }

        protected void PlaceOnGrid()
        {
            GameMB.ConstructionService.PlaceOnGrid(this);
        }

        void SetUpState()
        {
            BuildingState.placed = true;
            BuildingState.placedTime = GameMB.GameTimeService.Time;
            BuildingState.unscaledPlacedTime = GameMB.GameTimeService.UnscaledTime;
            // Remembered so the next building placed starts with this rotation.
            lastRotation = BuildingState.rotation;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Fire-and-forget chain: the UI loop runs alongside, and the construction wait starts only
        /// after all materials are delivered.
        /// </summary>
        async UniTaskVoid Construct()
        {
            UpdateConstructionUI().Forget();
            await WaitForMaterials();
            await WaitForConstruction();
        }

        async UniTask WaitForMaterials()
        {
            // A building with no construction cost skips the material wait entirely.
            if (GameMB.ConstructionService.GetConstructionCostFor(BuildingModel).Length == 0)
            {
                return;
            }

            while (!AllGoodsDelivered())
            {
                UpdateConstructionGoodsView();
                // Polls every updateDelta seconds until every good is in; destroying the building
                // cancels the wait.
                await Tasks.DelaySec(updateDelta, GetDestroyToken());
            }

            UpdateConstructionGoodsView();
            LogInfo($"{this} is ready for construction");
        }

        void UpdateConstructionGoodsView()
        {
            BuildingView.ShowMissingGoods(AnyConstructionGoodMissing());
        }

        bool AnyConstructionGoodMissing()
        {
            var goods = GameMB.ConstructionService.GetConstructionCostFor(BuildingModel);

            foreach (var good in goods)
            {
                if (IsGoodMissing(good))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A good counts as missing only when unreserved space remains and storage cannot cover it.
        /// For example, with 10 left and 6 stored it is missing, but with 10 stored it is not. No
        /// space left means it is not missing.
        /// </summary>
        protected bool IsGoodMissing(Good good)
        {
            var delivered = BuildingState.deliveredGoods;
            int howMuchLeft = delivered.GetUnreservedSpaceLeft(good.name);

            if (howMuchLeft <= 0)
            {
                return false;
            }

            if (GameMB.StorageService.GetStorage().GetAmount(good.name) >= howMuchLeft)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the good to the delivered goods, then shows the new total for that good.
        /// </summary>
        public void Deliver(Good good)
        {
            LogInfo($"Delivered {good} to {this} construction");
            var delivered = BuildingState.deliveredGoods;
            delivered.Add(good);
            BuildingView.ShowGoodDelivered(good.name, delivered.GetAmount(good.name), Field, Size);
        }

        /// <summary>
        /// Compares the delivered goods against the current cost, which may have changed through
        /// UpdateConstructionCost.
        /// </summary>
        public bool AllGoodsDelivered()
        {
            var goods = GameMB.ConstructionService.GetConstructionCostFor(BuildingModel);
            return BuildingState.deliveredGoods.Contains(goods);
        }

        /// <summary>
        /// When the model does not require construction, the loop is skipped and the building
        /// finishes at once.
        /// </summary>
        async UniTask WaitForConstruction()
        {
            while (BuildingModel.RequiresConstruction && BuildingState.buildingProgress < 1f)
            {
                await UpdateConstruction();
            }

            // Ensure the view is updated to final progress before finishing
            UpdateConstructionView(1f);
            FinishConstruction();
        }

        /// <summary>
        /// Runs once per frame until progress reaches 1; the frame delay uses the destroy token, so
        /// destroying the building stops the loop.
        /// </summary>
        async UniTask UpdateConstruction()
        {
            CheckForBuildingSound();
            CalculateProgress();
            UpdateConstructionView(BuildingState.buildingProgress);
            await UniTask.DelayFrame(1, PlayerLoopTiming.Update, GetDestroyToken());
        }

        void UpdateConstructionView(float progress)
        {
            BuildingView.UpdateConstruction(progress, BuildingModel.size);
        }

        void CheckForBuildingSound()
        {
            if (isPlayingConstructionSound) return;

            if (BuildingState.villagersInside > 0)
            {
                PlayBuildingSound();
            }
        }

        /// <summary>
        /// Progress scales with the number of villagers inside. For example, 2 villagers × 0.05 per
        /// second × rate 1 × 0.02 s frame adds 0.002, and zero villagers means no progress.
        /// </summary>
        void CalculateProgress()
        {
            BuildingState.buildingProgress +=
                BuildingState.villagersInside * BuildingModel.constructionPerSec * GameMB.EffectsService.GetConstructionRate() * Time.deltaTime;

            // Clamped so the loop exit at 1 is reached exactly and never overshoots.
            BuildingState.buildingProgress = Mathf.Clamp01(BuildingState.buildingProgress);
        }

        /// <summary>
        /// Checked every frame until finished becomes true in FinishConstruction; it shows the
        /// missing-builders indicator while the default profession count is zero.
        /// </summary>
        async UniTaskVoid UpdateConstructionUI()
        {
            while (!BuildingState.finished)
            {
                BuildingView.ShowMissingBuilders(GameMB.VillagersService.GetDefaultProfessionAmount() == 0);
                await Tasks.Yield(GetDestroyToken());
            }
        }

        /// <summary>
        /// finished is set before Finish, which ends UpdateConstructionUI's loop and makes
        /// ShouldStopBuildingSound stop the looped sound.
        /// </summary>
        void FinishConstruction()
        {
            LogInfo($"{this} construction finished");
            BuildingView.ConstructionFinished();
            GameMB.BuildingsService.UnregisterConstruction(this);
            BuildingState.finished = true;
            Finish();
            OnConstructionFinished();
        }

        /// <summary>
        /// Shared by new and restored buildings: registration, the slow update routine, then
        /// finished events and the subclass hook, in that order.
        /// </summary>
        protected void Finish()
        {
            Register();
            SetUpMainRoutine();
            FireFinishedEvents();
            OnFinished();
        }

        #endregion

        public override string ToString()
        {
            return $"{BuildingModel.Name} [{BuildingState.id}] at ({BuildingState.field.x} {BuildingState.field.y})";
        }

        protected T GetVillagerRole<T>(int id) where T : Role
        {
            return GameMB.VillagersService.GetVillager(id).GetRole<T>();
        }

        #region Removing

        /// <summary>
        /// The view is disposed and materials refunded before the grid and service cleanup; Destroy
        /// comes last.
        /// </summary>
        public void Remove(bool refund)
        {
            LogInfo($"{this} removed");
            IsRemoved.Value = true;
            BuildingView.Dispose();
            if (refund) RefundMaterials();
            TransferCysts();
            // Only placed buildings occupy the grid; a building whose state says lifted is not
            // removed from the grid again, but OnRemoved still runs.
            if (BuildingState.placed)
            {
                if (!BuildingState.lifted)
                {
                    GameMB.ConstructionService.RemoveFromGrid(this);
                }
                OnRemoved();
            }

            // An unfinished building is still registered as a construction and is unregistered
            // here, while a finished one goes through Unregister. A building that was never placed
            // fires neither removal event.
            if (!BuildingState.finished)
            {
                GameMB.BuildingsService.UnregisterConstruction(this);
            }

            if (BuildingState.finished)
            {
                Unregister();
                GameMB.GameBlackboardService.FinishedBuildingRemoved.OnNext(this);
            }
            else if (BuildingState.placed)
            {
                GameMB.GameBlackboardService.UnfinishedBuildingRemoved.OnNext(this);
            }

            // Zeroing these keeps ShouldStopBuildingSound and any reader of the state from seeing
            // workers in a removed building.
            BuildingState.builders = 0;
            BuildingState.villagersInside = 0;
            Destroy();
        }

        void TransferCysts()
        {
            if (!HasBlight())
            {
                return;
            }

            GetBuildingBlight().TransferCysts();
        }

        /// <summary>
        /// Each delivered good is scaled by the refund rate from the effects service, based on the
        /// model's base rate, and stored in main storage.
        /// </summary>
        void RefundMaterials()
        {
            if (!ShouldRefundGoodsOnRemoval())
            {
                return;
            }

            foreach (var good in BuildingState.deliveredGoods.goods)
            {
                GameMB.StorageService.Main.Store(new Good(good) *
                    GameMB.EffectsService.GetBuildingRefundRate(BuildingModel.baseRefundRate));
            }
        }

        /// <summary>
        /// The model flag overrides everything. An unfinished building is refunded if
        /// RefundRemovedConstruction is on; otherwise it falls through to the same
        /// RefundRemovedBuilding setting that finished buildings use.
        /// </summary>
        public bool ShouldRefundGoodsOnRemoval()
        {
            if (!BuildingModel.refundMaterials)
            {
                return false;
            }

            if (!BuildingState.finished && MB.Settings.RefundRemovedConstruction)
            {
                return true;
            }

            return MB.Settings.RefundRemovedBuilding;
        }

        public virtual bool CanBePlacedOn(Field field)
        {
            return BuildingModel.allowedTerrains.Contains(field.Type);
        }

        #endregion

        /// <summary>
        /// Clicks are ignored in harvest mode and during the tutorial. In destruction mode a click
        /// removes the building instead of opening it.
        /// </summary>
        public void Pick()
        {
            if (ShouldIgnoreClick())
            {
                return;
            }

            LogInfo($"{this} clicked");

            if (GameMB.ModeService.BuildingDestructionMode.Value)
            {
                DestroyBuilding();
                return;
            }

            OnPicked();
        }

        public virtual bool CanBePicked()
        {
            return true;
        }

        bool ShouldIgnoreClick()
        {
            return GameMB.ModeService.HarvestMode.Value || MB.TutorialService.IsActive();
        }

        void DestroyBuilding()
        {
            if (!CanBeDestroyed())
            {
                MB.SoundsManager.PlayFailedSound();
                return;
            }

            // The async destroy flow is started without awaiting so the click handler returns at
            // once.
            ExecuteManualDestroy().Forget();
        }

        /// <summary>
        /// When the popup is skipped, the building is removed immediately with a refund. When it is
        /// shown, removal happens only if the player confirms.
        /// </summary>
        async UniTask ExecuteManualDestroy()
        {
            bool shouldDestroy = ShouldIgnoreDestroyPopup();

            if (!shouldDestroy)
            {
                shouldDestroy = await GetDecisionPopup().Show(
                    GetText("GameUI_BuildingRemovalPopup_Header"),
                    GetManualDestroyPopupDesc());
            }

            if (shouldDestroy)
            {
                MB.SoundsManager.Play3DSoundEffect(MB.Sounds.BuildingDestroyed, Position);
                Remove(refund: true);
            }
        }

        /// <summary>
        /// The popup is shown only when the model asks for it and the modifier key is not held.
        /// </summary>
        bool ShouldIgnoreDestroyPopup()
        {
            if (!BuildingModel.showPopupToDestroy)
            {
                return true;
            }

            return MB.InputService.IsTriggering(MB.InputConfig.InputModifierMore);
        }

        string GetManualDestroyPopupDesc()
        {
            string mainDesc = GetManualDestroyMainDesc();
            string cystsDesc = GetManualDestroyBlightDesc();
            string keyDesc = GetManualDestroyKeyDesc();

            // Joins the main text, the cyst note (which carries its own leading space when
            // present), and the key hint.
            return mainDesc + cystsDesc + " " + keyDesc;
        }

        string GetManualDestroyKeyDesc()
        {
            return GetText("GameUI_BuildingRemovalPopup_KeySufix",
                MB.InputService.GetBindingName(MB.InputConfig.InputModifierMore));
        }

        string GetManualDestroyMainDesc()
        {
            // When no goods have been delivered, a text without a refund list is shown.
            if (BuildingState.deliveredGoods.Sum() == 0)
            {
                return GetText("GameUI_BuildingRemovalPopup_None_Description", BuildingModel.displayName);
            }

            return GetText("GameUI_BuildingRemovalPopup_Description", BuildingModel.displayName,
                GetRefundedGoodsText());
        }

        string GetManualDestroyBlightDesc()
        {
            if (!HasBlight() || GetBuildingBlight().GetActiveCysts() == 0)
            {
                return string.Empty;
            }

            return " " + GetText("GameUI_BuildingRemovalPopup_CystsSufix",
                GetBuildingBlight().GetActiveCysts());
        }

        /// <summary>
        /// Lists each delivered good with a positive amount, scaled by the same refund rate
        /// RefundMaterials uses.
        /// </summary>
        string GetRefundedGoodsText()
        {
            var texts = new StringBuilder();

            foreach (var good in BuildingState.deliveredGoods.goods)
            {
                if (good.Value <= 0)
                {
                    continue;
                }

                texts.Append(' ');
                texts.Append((new Good(good) *
                    GameMB.EffectsService.GetBuildingRefundRate(BuildingModel.baseRefundRate)).ToIconNameString(MB.Settings));

                // A comma follows every listed good except the one under the dictionary's last
                // key.
                if (good.Key != BuildingState.deliveredGoods.goods.Keys.Last())
                {
                    texts.Append(',');
                }
            }

            return texts.ToString();
        }

        /// <summary>
        /// Requires the model to allow destruction and no subclass to block removal.
        /// </summary>
        public bool CanBeDestroyed()
        {
            return BuildingModel.destroyable && !IsRemovingBlocked();
        }

        #region Misc

        /// <summary>
        /// Keeps the world position, the grid field and the transform in step; the field is derived
        /// from the position.
        /// </summary>
        public void SetPosition(Vector3 pos)
        {
            BuildingState.position = pos;
            BuildingState.field = CalculateIsoPosition(pos);
            transform.position = pos;
        }

        Vector2Int GetCurrentSize()
        {
            return GetSizeFor(IsRotated);
        }

        /// <summary>
        /// Odd rotations swap the axes, so a 3x2 model occupies 2x3 when rotated.
        /// </summary>
        public Vector2Int GetSizeFor(bool isRotated)
        {
            if (isRotated)
            {
                return new Vector2Int(BuildingModel.size.y, BuildingModel.size.x);
            }

            return BuildingModel.size;
        }

        /// <summary>
        /// Floors x and z into the grid cell, so (3.7, 0, 5.2) gives (3,5) and -0.5 floors to -1.
        /// </summary>
        Vector2Int CalculateIsoPosition(Vector3 position)
        {
            return new Vector2Int(
                Mathf.FloorToInt(position.x),
                Mathf.FloorToInt(position.z));
        }

        public virtual void PlayPlacedSound()
        {
            if (!BuildingModel.hasCustomPlacingSound)
            {
                MB.SoundsManager.Play3DSoundEffect(MB.Sounds.BuildingPlaced, Position);
            }
        }

        /// <summary>
        /// The looped sound asks ShouldStopBuildingSound to decide when it ends, so the flag is set
        /// before starting it.
        /// </summary>
        void PlayBuildingSound()
        {
            isPlayingConstructionSound = true;
            MB.SoundsManager.Play3DLoopedSoundEffect(MB.Sounds.BuildingConstruction, Position,
                ShouldStopBuildingSound);
        }

        /// <summary>
        /// Stops the sound when the building is destroyed, finished, or empty. Only the last two
        /// reset the flag; a destroyed building never restarts the sound.
        /// </summary>
        bool ShouldStopBuildingSound()
        {
            if (Destroyed)
            {
                return true;
            }

            bool shouldStop = BuildingState.finished || BuildingState.villagersInside == 0;

            if (shouldStop)
            {
                isPlayingConstructionSound = false;
            }

            return shouldStop;
        }

        public void ShowEntrance()
        {
            BuildingView.SwitchEntranceIcon(true);
        }

        public void HideEntrance()
        {
            BuildingView.SwitchEntranceIcon(false);
        }

        /// <summary>
        /// Steps one orientation in the direction set in client preferences. For example, 3 + 1 = 4
        /// is reduced with ModAbs(4), and in reverse, 0 − 1 is reduced the same way.
        /// </summary>
        public void Rotate()
        {
            if (!BuildingModel.canRotate)
            {
                return;
            }

            Rotate((BuildingState.rotation + GetRotationDirection()).ModAbs(4));
            MB.SoundsManager.PlaySoundEffect(MB.Sounds.BuildingRotated);
        }

        int GetRotationDirection()
        {
            return MB.ClientPrefsService.ReverseBuildingRotation.Value ? -1 : 1;
        }

        /// <summary>
        /// Models that cannot rotate ignore the call, so their stored rotation stays unchanged.
        /// </summary>
        public void Rotate(int rotation)
        {
            if (!BuildingModel.canRotate)
            {
                return;
            }

            BuildingState.rotation = rotation;
            BuildingView.ShowRotation(BuildingState.rotation, BuildingModel.size);
        }

        /// <summary>
        /// Tooltip priority: an unplaced building shows construction info, destruction mode shows
        /// the removal tooltip, and otherwise the regular tooltip.
        /// </summary>
        void IMapObject.Highlight()
        {
            if (!BuildingState.placed)
            {
                MB.TooltipsService.Get<BuildingConstructionTooltip>()?.Show(this);
                return;
            }

            if (GameMB.ModeService.BuildingDestructionMode.Value)
            {
                MB.TooltipsService.Get<BuildingRemovalTooltip>()?.Show(this);
                return;
            }

            MB.TooltipsService.Get<BuildingTooltip>()?.Show(this);
        }

        /// <summary>
        /// All three tooltips are hidden because which one Highlight showed is not tracked.
        /// </summary>
        void IMapObject.UnHighlight()
        {
            MB.TooltipsService.Get<BuildingTooltip>()?.Hide(this);
            MB.TooltipsService.Get<BuildingRemovalTooltip>()?.Hide(this);
            MB.TooltipsService.Get<BuildingConstructionTooltip>()?.Hide(this);
        }

        /// <summary>
        /// Skipped for destroyed buildings; otherwise opens the building like a click and moves the
        /// camera to it.
        /// </summary>
        void IBroadcaster.Focus()
        {
            if (Destroyed)
            {
                return;
            }

            OnPicked();
            CameraTarget.Targeter.Focus(transform);
        }

        void IBroadcaster.Dismiss()
        {
            // do nothing
        }

        void FirePlacingEvents()
        {
            GameMB.GameBlackboardService.BuildingPlacingStarted.OnNext(this);
        }

        void FirePlacedEvents()
        {
            GameMB.GameBlackboardService.BuildingPlaced.OnNext(this);
        }

        void FirePlacingCanceledEvents()
        {
            GameMB.GameBlackboardService.BuildingPlacingCanceled.OnNext(this);
        }

        void FireFinishedEvents()
        {
            GameMB.GameBlackboardService.BuildingFinished.OnNext(this);
        }

        public void Show()
        {
            BuildingView.Show();
        }

        public void Hide()
        {
            BuildingView.Hide();
        }

        public void BuildingMoved()
        {
            OnMoved();
        }

        /// <summary>
        /// Falls back to the entrance pose when no positioner is assigned.
        /// </summary>
        public Pose GetHookFor(AnimHookType animType)
        {
            if (villagersPositioner == null)
            {
                return entrance.GetPose();
            }

            return villagersPositioner.GetHookFor(animType, entrance).GetPose();
        }

        /// <summary>
        /// Only goods in the new cost get updated limits; goods that are no longer in the cost keep
        /// their old limits.
        /// </summary>
        public void UpdateConstructionCost()
        {
            var newCost = GameMB.ConstructionService.GetConstructionCostFor(BuildingModel);

            foreach (var newGood in newCost)
            {
                BuildingState.deliveredGoods.UpdateLimits(newGood.name, newGood.amount);
            }
        }

        /// <summary>
        /// The replacement must be of the same model type and size; this is checked only when
        /// assertion mode is on.
        /// </summary>
        public virtual void Replace(BuildingModel replacement)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(replacement.GetType() == BuildingModel.GetType());
                Assert.IsTrue(replacement.size == BuildingModel.size);
            }

            OnReplaced(replacement);
        }

        public virtual bool CanBeDestroyedByRandomEffects()
        {
            return BuildingModel.destroyableByEffects;
        }

        bool IMapObject.BlocksField(int x, int y, int rotation)
        {
            return BuildingModel.BlocksField(x, y, rotation);
        }

        Vector2Int IMapObject.TransformField(int x, int y, int rotation)
        {
            return BuildingModel.TransformField(x, y, rotation);
        }

        #endregion

        /// <summary>
        /// Looks up the entrance and hook positioner by child path under ToRotate.
        /// </summary>
        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(entrance, out entrance, "ToRotate/Entrance");
            this.EnsureComponent(villagersPositioner, out villagersPositioner, "ToRotate/AnimationsHooks");
        }
    }
}
