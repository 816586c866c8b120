/*
 * Chooses each task between burning cysts and making fuel, and tracks the steps of each in three
 * phase properties that GetState reports. A fight needs active cysts, fuel, a hydrant and a
 * burnable cyst. The fighter goes to the nearest hydrant, takes fuel from the main storage, walks
 * to the cyst, waits out the preparation time after activation and burns the cyst. Production
 * fetches missing ingredients, produces at the post and delivers the product. Cancellation
 * releases any claimed cyst and resets all phases.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Services;
using UniRx;

namespace Rendania.Characters.Villagers
{
    // Works in a blight post: while cysts are active takes fuel at a hydrant and burns them,
    // otherwise (or while no hydrant stands) brings ingredients and produces fuel.
    public class BlightFighter : WorkplaceRole<BlightPost>
    {
        public enum DeliveryPhase
        {
            None,
            GoingToStorage,
            GoingToPost
        }

        public enum ProducingPhase
        {
            None,
            GoingToPost,
            Producing
        }

        public enum FightingPhase
        {
            None,
            GoingForFuel,
            GoingToCyst,
            Waiting,
            Fighting
        }

        /// <summary>
        /// A new worker creates and registers this state; a restored worker receives it from the
        /// save.
        /// </summary>
        private readonly BlightFighterState state;
        private readonly IDisposable activation;
        /// <summary>
        /// The blight and cyst this fighter has claimed; both are null when it has no claim.
        /// </summary>
        private BuildingBlight targetBlight;
        private BlightCyst targetCyst;

        public DeliveryPhase Delivery { get; private set; }
        public ProducingPhase Producing { get; private set; }
        public FightingPhase Fighting { get; private set; }

        public BlightFighter(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new BlightFighterState { id = villager.Id };
            StateService.Register(state);
            // The subscription lets a cyst activation pull the fighter off production; Dispose
            // ends it.
            activation = BlightService.OnCystsActivation.Subscribe(_ => OnCystsActivation());
        }

        public BlightFighter(Villager villager, BlightFighterState state) : base(villager, false)
        {
            this.state = state;
            activation = BlightService.OnCystsActivation.Subscribe(_ => OnCystsActivation());
        }

        // when the cysts wake the fighters leave their fuel making to burn them
        private void OnCystsActivation()
        {
            // A fighter already fighting keeps its current task.
            if (Fighting == FightingPhase.None)
            {
                StopCurrentAction();
            }
        }

        public override void LookForNewTask()
        {
            // TryTargetCyst is checked last because it claims a cyst.
            if (BlightService.AreCystsActive() && Workplace.HasFuel() && BuildingsService.Hydrants.Count > 0 && TryTargetCyst())
            {
                Run(Fight);
                return;
            }

            var recipe = Workplace.PickRecipe();
            if (recipe != null)
            {
                Run(() => Produce(recipe));
            }
        }

        private bool TryTargetCyst()
        {
            // Blights are scanned in order, and the first one with a cyst to burn is chosen.
            targetBlight = BuildingsService.BuildingsBlights.FirstOrDefault(b => b.FindCystToBurn() != null);
            if (targetBlight == null)
            {
                return false;
            }

            targetCyst = targetBlight.FindCystToBurn();
            // Claims the cyst; ReleaseCyst undoes the claim.
            targetBlight.Target(targetCyst);
            return true;
        }

        private async UniTask Fight()
        {
            Fighting = FightingPhase.GoingForFuel;
            await GoTo(BuildingsFinderService.FindNearestHydrant(villager.Position), AnimHookType.Construction, cancellation);
            // Fuel is checked again after the walk. If none is left, the claim is dropped and no
            // fight happens.
            if (!Workplace.HasFuel())
            {
                ReleaseCyst();
                Fighting = FightingPhase.None;
                return;
            }

            // The fuel comes out of the main storage and is carried to the cyst.
            StorageService.Main.Remove(Workplace.GetFuel());
            villager.state.carriedGood = Workplace.GetFuel();

            Fighting = FightingPhase.GoingToCyst;
            await villager.GoTo(targetCyst.GetAnimHook(targetBlight.Building), cancellation.Token);

            Fighting = FightingPhase.Waiting;
            // Example: with activation at time 100 and a preparation time of 20, burning starts no
            // earlier than 120.
            await UniTask.WaitUntil(IsPreparationOver, cancellationToken: cancellation.Token);

            Fighting = FightingPhase.Fighting;
            await Work(AnimHookType.Construction, Workplace.GetCystBurningTime());
            villager.state.carriedGood = Good.None;
            // The carried fuel is cleared before the cyst burns and the burn is announced.
            targetCyst.Burn();
            GameMB.GameBlackboardService.OnBlightCystBurned.OnNext(targetCyst);
            ReleaseCyst();
            Fighting = FightingPhase.None;
        }

        private bool IsPreparationOver() =>
            GameTime >= BlightService.GetLastActivationTime() + Settings.blightConfig.blightFightersPreparationTime;

        private void ReleaseCyst()
        {
            // A destroyed blight is not untargeted, but both fields are cleared either way.
            if (targetBlight != null && !targetBlight.Destroyed)
            {
                targetBlight.Untarget(targetCyst);
            }

            targetBlight = null;
            targetCyst = null;
        }

        private async UniTask Produce(BlightPostRecipeState recipe)
        {
            // Value requires every ingredient set to have an ingredient found.
            var ingredients = recipe.ingredients.Select(set => Workplace.FindIngredient(set).Value).ToArray();

            // Only ingredients not yet at the post are fetched, one trip each. If the main storage
            // lacks one, the task ends, and the ingredients already delivered stay at the post.
            foreach (var ingredient in ingredients.Where(i => !Workplace.HasIngredient(i)))
            {
                if (!StorageService.Main.IsAvailable(ingredient))
                {
                    return;
                }

                Delivery = DeliveryPhase.GoingToStorage;
                await FetchFromStorage(ingredient);
                Delivery = DeliveryPhase.GoingToPost;
                await GoToWorkplace(AnimHookType.Construction);
                Workplace.StoreIngredient(villager.state.carriedGood);
                villager.state.carriedGood = Good.None;
            }

            Delivery = DeliveryPhase.None;
            Producing = ProducingPhase.GoingToPost;
            await GoToWorkplace(AnimHookType.Construction);

            Producing = ProducingPhase.Producing;
            // StartProduction takes the ingredients out of the post's storage.
            var production = Workplace.StartProduction(WorkplaceIndex, recipe, ingredients);
            await WorkOn(production, AnimHookType.Construction);
            // The product is carried out of the post and delivered to storage below.
            villager.state.carriedGood = Workplace.FinishProduction(WorkplaceIndex, villager);
            Producing = ProducingPhase.None;

            await DeliverToStorage();
        }

        protected override void OnTaskCanceled()
        {
            // Any claimed cyst is released and production is canceled before the phases reset, so
            // a stopped task leaves no claim behind.
            ReleaseCyst();
            CancelProduction(AnimHookType.Construction);

            Delivery = DeliveryPhase.None;
            Producing = ProducingPhase.None;
            Fighting = FightingPhase.None;
        }

        public override void Dispose()
        {
            base.Dispose();
            // Ends the activation subscription and removes the saved state once the role is
            // disposed.
            activation.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() =>
            $"{base.GetState()} delivery: {Delivery}, producing: {Producing}, fighting: {Fighting}";
    }
}
