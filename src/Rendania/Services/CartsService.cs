/*
 * Spawns, restores and removes the carts of production buildings and keeps them in a map by Id. On
 * loading, each saved cart state is turned back into an object from its model's prefab.
 * SpawnNewCart creates the state, adds its Id to the building's cart list, registers it with the
 * state service and places the cart at the building's cart hook. RemoveCartFrom undoes those steps
 * in reverse order and destroys the object.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Carts;
using Rendania.MapObjects;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    // The carts of the production buildings: each unloads its building's storage to the main storage.
    // A cart is kept in the game state and in its building's list of carts.
    public class CartsService : GameService, ICartsService
    {
        /// <summary>
        /// Live carts by Id. IsAlive and GetCart work only from this map.
        /// </summary>
        readonly Dictionary<int, Cart> carts = new Dictionary<int, Cart>();

        protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

        protected override UniTask OnLoading()
        {
            // Saved carts are restored from the state's list, and each is registered by its
            // existing Id.
            foreach (var state in Serviceable.StateService.Actors.storageCarts)
            {
                var model = Serviceable.Settings.GetCart(state.model);
                var cart = Object.Instantiate(model.prefab);
                cart.Restore(model, state);
                Register(cart);
            }

            return base.OnLoading();
        }

        public Cart SpawnNewCart(CartModel model, ProductionBuilding building)
        {
            var pose = building.GetHookFor(AnimHookType.Cart);
            var state = new ProductionStorageCartState
            {
                id = Serviceable.StateService.GetUniqueId(),
                model = model.Name,
                building = building.Id
            };

            var cart = Object.Instantiate(model.prefab);
            cart.transform.position = pose.position;
            cart.transform.rotation = pose.rotation;
            // The Id goes into the building's list before the state is registered and the cart is
            // set up.
            building.ProductionBuildingState.carts.Add(state.id);
            Serviceable.StateService.Register(state);
            cart.SetUp(model, state);
            Register(cart);
            return cart;
        }

        public void RemoveCartFrom(CartModel model, ProductionBuilding building)
        {
            // Skips Ids that have no live cart and takes the first one with a matching model.
            // First throws when no cart matches.
            var cart = GetCart(building.ProductionBuildingState.carts.First(id => IsAlive(id) && GetCart(id).model == model));
            building.ProductionBuildingState.carts.Remove(cart.Id);
            Serviceable.StateService.Unregister((ProductionStorageCartState)cart.state);
            Unregister(cart);
            Object.Destroy(cart.gameObject);
        }

        public Cart GetCart(int id) => carts[id];

        public void Register(Cart cart) => carts.Add(cart.Id, cart);

        public void Unregister(Cart cart) => carts.Remove(cart.Id);

        public bool IsAlive(int id) => carts.ContainsKey(id);
    }
}
