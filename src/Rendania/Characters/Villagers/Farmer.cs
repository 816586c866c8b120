/*
 * Picks one field task at a time for a farm worker, in priority order: unload the farm's storage,
 * harvest a planted field, sow an unseeded one, then plow an unplowed one. A field is reserved
 * under the villager's Id before its task runs and stays in the field member until the task
 * releases it. The recipe chosen for sowing is kept alongside it. Each task updates its own phase
 * property, which GetState reports. Cancellation releases the field, forgets the recipe and resets
 * every phase, and Role then returns any carried crop to the main storage.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;
using Rendania.Model;

namespace Rendania.Characters.Villagers
{
    // Works in a farm: harvests grown fields, sows and plows fields in the farm's range
    // and carries the farm's crops to the main storage.
    public class Farmer : WorkplaceRole<Farm>
    {
        public enum HarvestingPhase
        {
            Idling,
            GoingToField,
            Harvesting,
            GoingToFarm
        }

        public enum PlantingPhase
        {
            Idling,
            GoingToField,
            Planting
        }

        public enum PlowingPhase
        {
            Idling,
            GoingToField,
            Plowing
        }

        public enum StoringPhase
        {
            Idling,
            GoingToFarm,
            ReturningToStorage
        }

        private readonly FarmerState state;
        private Farmfield field;
        private FarmRecipeModel recipe;

        public HarvestingPhase Harvesting { get; private set; }
        public PlantingPhase Planting { get; private set; }
        public PlowingPhase Plowing { get; private set; }
        public StoringPhase Storing { get; private set; }

        /// <summary>
        /// Only this constructor creates and registers a fresh state. The restoring constructor
        /// takes the given state as it is.
        /// </summary>
        public Farmer(Villager villager, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new FarmerState { id = villager.Id };
            StateService.Register(state);
        }

        public Farmer(Villager villager, FarmerState state) : base(villager, false)
        {
            this.state = state;
        }

        /// <summary>
        /// The current field and recipe are null between tasks. Each task clears them when it ends,
        /// and cancellation clears them too.
        /// </summary>
        public Farmfield GetCurrentFarmfield() => field;

        public FarmRecipeModel GetCurrentRecipe() => recipe;

        public override void LookForNewTask()
        {
            var farm = Workplace;

            if (farm.ProductionStorage.ShouldBeUnloaded())
            {
                Run(Store);
                return;
            }

            // Harvesting is skipped while the farm's storage is full. Because of the short-circuit
            // &&, no field is reserved in that case.
            if (!farm.ProductionStorage.IsFull() && TryTake(BuildingsFinderService.FindPlantedFarmfield(villager, farm)))
            {
                Run(Harvest);
                return;
            }

            if (TryTake(BuildingsFinderService.FindUnseededFarmfield(villager, farm)))
            {
                recipe = farm.PickRecipe();
                if (recipe != null)
                {
                    Run(Plant);
                    return;
                }

                // When there is no recipe to sow, the reserved field is released and the search
                // falls through to plowing.
                ReleaseField();
            }

            if (TryTake(BuildingsFinderService.FindUnplowedFarmfield(villager, farm)))
            {
                Run(Plow);
            }
        }

        /// <summary>
        /// Rejects a missing field or one that is already taken. Otherwise it stores the field as
        /// the current one and marks it taken under this villager's Id.
        /// </summary>
        private bool TryTake(Farmfield candidate)
        {
            if (candidate == null || candidate.IsTaken)
            {
                return false;
            }

            field = candidate;
            field.Take(Id);
            return true;
        }

        private async UniTask Harvest()
        {
            Harvesting = HarvestingPhase.GoingToField;
            await GoTo(field, AnimHookType.Harvesting, cancellation);

            Harvesting = HarvestingPhase.Harvesting;
            await Work(AnimHookType.Harvesting, Workplace.model.harvestingTime);
            villager.state.carriedGood = Workplace.Harvest(field, villager);
            // The field is released right after the harvest, before the walk back, so it is no
            // longer held while the crop is carried to the farm.
            ReleaseField();

            Harvesting = HarvestingPhase.GoingToFarm;
            await GoToWorkplace(AnimHookType.Harvesting);
            StoreCarriedGood(Workplace.ProductionStorage);
            Harvesting = HarvestingPhase.Idling;
        }

        private async UniTask Plant()
        {
            Planting = PlantingPhase.GoingToField;
            await GoTo(field, AnimHookType.Planting, cancellation);

            Planting = PlantingPhase.Planting;
            await Work(AnimHookType.Planting, Workplace.model.plantingTime);
            field.Plant(Workplace, recipe);
            ReleaseField();
            recipe = null;
            Planting = PlantingPhase.Idling;
        }

        private async UniTask Plow()
        {
            Plowing = PlowingPhase.GoingToField;
            // Plowing reuses the Planting hook and animation.
            await GoTo(field, AnimHookType.Planting, cancellation);

            Plowing = PlowingPhase.Plowing;
            await Work(AnimHookType.Planting, Workplace.model.plowingTime);
            field.Plow();
            ReleaseField();
            Plowing = PlowingPhase.Idling;
        }

        private async UniTask Store()
        {
            Storing = StoringPhase.GoingToFarm;
            await UnloadFrom(Workplace.ProductionStorage);

            Storing = StoringPhase.ReturningToStorage;
            await DeliverToStorage();
            Storing = StoringPhase.Idling;
        }

        /// <summary>
        /// Clears the current field. A destroyed field is dropped without calling Release on it.
        /// </summary>
        private void ReleaseField()
        {
            if (field != null && !field.Destroyed)
            {
                field.Release();
            }

            field = null;
        }

        protected override void OnTaskCanceled()
        {
            ReleaseField();
            recipe = null;
            Harvesting = HarvestingPhase.Idling;
            Planting = PlantingPhase.Idling;
            Plowing = PlowingPhase.Idling;
            Storing = StoringPhase.Idling;
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() =>
            $"{base.GetState()} harvesting: {Harvesting}, planting: {Planting}, plowing: {Plowing}, storing: {Storing}";
    }
}
