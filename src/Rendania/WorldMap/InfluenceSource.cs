/*
 * None is implicitly 0; the other sources are spaced ten apart, from 10 to 40.
 */
namespace Rendania.WorldMap
{
    public enum InfluenceSource
    {
        None, CityScore = 10, Modifier = 20, FieldTaken = 30, FarthestTown = 40
    }
}
