using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.View.Cameras;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // Places the buildings asked for (from the build menu and the panels) on the map grid as constructions, keeps
    // their construction costs up to date, and tells what can be built, moved and shown.
    public class ConstructionService : GameService, IConstructionService
    {
        // a building takes free fields of revealed glades only
        const GridCheck PlacingCheck = GridCheck.Grid | GridCheck.Glades;

        public Lockable MovingBetweenLock { get; } = new Lockable();

        protected override UniTask OnLoading()
        {
            Serviceable.GameBlackboardService.BuildingConstructionRequested
                .Subscribe(model => Construct(model).Forget())
                .AddTo(destroyDisposables);

            Serviceable.EffectsService.OnConstructionCostsChanged
                .Subscribe(_ => UpdateConstructionCosts())
                .AddTo(destroyDisposables);

            return base.OnLoading();
        }

        #region Constructing

        // the building in hand, while it is being placed
        Building placing;

        // the new building follows the pointer until it is placed; the cancel input drops it, as a new pick drops the
        // one still in hand
        async UniTaskVoid Construct(BuildingModel model)
        {
            placing?.Destroy();
            var building = placing = BuildingsFactory.Create(model);
            Serviceable.ModeService.ConstructionStarted();
            var canceled = Serviceable.InputService.OnCancel.Subscribe(_ => building.Destroy());

            try
            {
                await building.StartPlacing();
                building.ManualPlacingFinished();
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                canceled.Dispose();
                // the mode goes with the game when the game itself is left, and stays for the next pick in hand
                if (placing == building)
                    placing = null;
                if (Serviceable.IsGameActive && placing == null)
                    Serviceable.ModeService.ConstructionCompleted();
            }
        }

        void UpdateConstructionCosts()
        {
            foreach (var construction in Serviceable.BuildingsService.Constructions.Values)
                construction.UpdateConstructionCost();
        }

        public Model.Good[] GetConstructionCostFor(BuildingModel building) => DebugModes.Construction ? new Model.Good[0] : building.requiredGoods
            .Select(g => g.ToGood() * Serviceable.EffectsService.GetConstructionCostRate())
            .ToArray();

        #endregion

        #region Grid

        public void PlaceOnGrid(Building building) => Serviceable.MapService.PlaceOnGrid(building);

        public void RemoveFromGrid(Building building) => Serviceable.MapService.RemoveFromGrid(building);

        // a mine also needs ore under it that it can gather, an extractor a spring of its water
        public bool CanPlaceOnGrid(Building building) =>
            Serviceable.MapService.CanPlaceOnGrid(building, building.Field, building.Rotation, PlacingCheck)
            && (!(building is Mine mine) || Serviceable.GameServices.OreService.GetOreUnder(mine).Any(o => mine.CanGather(o.Model)))
            && (!(building is Extractor extractor) || Serviceable.SpringsService.CanExtract(extractor));

        public bool IsFieldAvailable(Building building, int x, int y) =>
            Serviceable.MapService.IsFieldAvailableFor(building, x, y, building.Rotation, PlacingCheck);

        public bool IsGridEmpty(int x, int y) => Serviceable.MapService.IsFieldEmpty(x, y);

        public bool IsNotOnGlade(Vector2Int isoPos, Vector2Int size)
        {
            for (int x = isoPos.x; x < isoPos.x + size.x; x++)
            for (int y = isoPos.y; y < isoPos.y + size.y; y++)
                if (Serviceable.GladesService.IsGlade(new Vector2Int(x, y)))
                    return false;

            return true;
        }

        public bool InBounds(IMapObject mapObject, Vector2Int newPos) =>
            Serviceable.MapService.InBounds(newPos)
            && Serviceable.MapService.InBounds(newPos.x + mapObject.Size.x - 1, newPos.y + mapObject.Size.y - 1);

        #endregion

        #region Showing

        // the place of the building among the buildings of its kind, counted from one
        public int GetShowIndex(Building building) =>
            Serviceable.BuildingsService.GetBuildings(building.BuildingModel.Name).IndexOf(building) + 1;

        public void ShowNext(string name) => Show(Serviceable.BuildingsService.GetBuildings(name).First());

        public void ShowNext(string name, int lastId) => ShowNeighbour(name, lastId, 1);

        public void ShowPrev(string name) => Show(Serviceable.BuildingsService.GetBuildings(name).Last());

        public void ShowPrev(string name, int lastId) => ShowNeighbour(name, lastId, -1);

        void ShowNeighbour(string name, int lastId, int step)
        {
            var buildings = Serviceable.BuildingsService.GetBuildings(name);
            var index = buildings.FindIndex(b => b.Id == lastId);
            Show(buildings[(index + step).ModAbs(buildings.Count)]);
        }

        void Show(Building building)
        {
            CameraTarget.Targeter.Focus(building.transform);
            Serviceable.GameInputService.Pick(building);
        }

        public bool CanMoveBetween(BuildingModel model) => Serviceable.BuildingsService.GetBuildingAmount(model) > 1;

        #endregion

        #region Rules

        // a model that is part of the game's content
        public bool CanShow(BuildingModel model) => model.isActive;

        // a building of the build menu: it has a category there and it is unlocked in this game
        public bool ShouldShowInShop(BuildingModel model) => CanShow(model) && model.category != null && CanConstruct(model);

        public bool CanConstruct(BuildingModel model) => CanShow(model) && Serviceable.GameContentService.IsUnlocked(model);

        // unless the effects block the moving, the movable buildings can be moved, or all of them
        public bool CanBeMoved(BuildingModel model) =>
            !Serviceable.EffectsService.IsMovingBuildingsBlocked()
            && (model.movable || Serviceable.EffectsService.IsMovingAllBuildingsEnabled());

        public bool CanBeMoved(Building building) =>
            building.BuildingState.finished && !building.IsMovingBlocked() && CanBeMoved(building.BuildingModel);

        // a square building keeps its fields when rotated
        public bool CanBeRotatedInPlace(Building building) =>
            CanBeMoved(building) && building.BuildingModel.canRotate && building.Size.x == building.Size.y;

        public bool CanAffordMove(Building building) =>
            !HasMovingCost(building) || Serviceable.StorageService.Main.IsAvailable(building.BuildingModel.movingCost);

        public bool HasMovingCost(Building building) =>
            building.BuildingModel.movingCost.good != null && building.BuildingModel.movingCost.amount > 0;

        #endregion
    }
}
