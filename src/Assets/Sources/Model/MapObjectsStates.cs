namespace Rendania.MapObjects
{
    // Saved states of the map objects of a glade (GladeState) and of the settlement's ore (GameWorldState).
    public class OreState
    {
    }

    public class ResourceDepositState
    {
        public int charges;
    }

    public class SpringState
    {
    }
}
