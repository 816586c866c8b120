/*
 * Saved data of a cart: its model name and the id of the building it serves.
 */
namespace Rendania.Characters.Carts
{
    public class CartState : ActorState
    {
        public string model;
        public int building;
    }

    public class ProductionStorageCartState : CartState
    {
    }
}
