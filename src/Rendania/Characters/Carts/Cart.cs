/*
 * The cart's loop starts once the game is ready and runs until the cart is destroyed. It checks
 * its building's storage each second, locks up to its capacity of the first good present, and
 * drives to the building's cart hook. There it takes the locked goods, then drives to the nearest
 * storage and stores the load in the main storage.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Carts
{
    // Serves a production building: whenever the building's storage should be unloaded the cart takes
    // as much as it can carry to the main storage.
    public class Cart : Actor
    {
        public CartModel model;
        public CartState state;
        public ActorView view;

        /// <summary>
        /// Goods carried between pickup and drop; None otherwise.
        /// </summary>
        private Good load = Good.None;

        public override ActorView ActorView => view;
        public override ActorState ActorState => state;

        public void SetUp(CartModel model, CartState state)
        {
            this.model = model;
            this.state = state;
            CallWhenGameReady(() => Work().Forget());
        }

        public void Restore(CartModel model, CartState state)
        {
            SetUp(model, state);
            RestorePose();
        }

        protected override void OnPicked()
        {
            // Picking a cart picks the building it serves.
            GameMB.BuildingsService.GetBuilding(state.building).Pick();
        }

        public override float GetSpeedFactor() => model.baseSpeed;

        private BuildingStorage GetStorage() => GameMB.BuildingsService.GetBuilding(state.building).GetComponent<BuildingStorage>();

        private async UniTaskVoid Work()
        {
            var token = GetDestroyToken();

            while (!Destroyed)
            {
                var storage = GetStorage();
                // No storage, or nothing to unload: the cart checks again one second later.
                if (storage == null || !storage.ShouldBeUnloaded())
                {
                    await Tasks.DelaySec(1f, token, false);
                    continue;
                }

                var good = storage.Goods.goods.First(g => g.Value > 0);
                // With 12 planks stored and a capacity of 5, the cart locks and carries 5.
                var amount = Mathf.Min(good.Value, model.baseCapacity);
                // The lock is kept under this cart's id, which Take uses to hand the goods over.
                storage.Lock(Id, new Good(good.Key, amount));
                // Speed is set for each trip from the roads service.
                navAgent.speed = GameMB.RoadsService.GetSpeedFor(this);
                await GoTo(storage.Owner.GetHookFor(AnimHookType.Cart), token);
                load = storage.Take(Id);
                storage.UnloadFinished();

                await GoTo(GameMB.BuildingsFinderService.FindNearestStorage(Position).GetHookFor(AnimHookType.Cart), token);
                GameMB.StorageService.Main.Store(load);
                load = Good.None;
            }
        }
    }
}
