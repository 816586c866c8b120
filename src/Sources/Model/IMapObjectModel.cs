namespace Rendania.Model
{
    // A model of something that takes fields of the map grid when placed.
    public interface IMapObjectModel
    {
    }
}
