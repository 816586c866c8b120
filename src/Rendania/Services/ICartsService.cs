/*
 * Cart contract: spawn or remove a cart of a given model at a production building, register and
 * unregister carts, and find one or check it by id.
 */
using Rendania.Buildings;
using Rendania.Characters.Carts;
using Rendania.Model;

namespace Rendania.Services
{
    public interface ICartsService : IGameService
    {
        Cart SpawnNewCart(CartModel model, ProductionBuilding building);
        void RemoveCartFrom(CartModel model, ProductionBuilding building);
        Cart GetCart(int id);
        void Register(Cart cart);
        void Unregister(Cart cart);
        bool IsAlive(int id);
    }
}
