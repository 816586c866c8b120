namespace Rendania.Characters.Carts
{
    public class CartState : ActorState
    {
        public int building;
    }

    public class ProductionStorageCartState : CartState
    {
    }
}
