/*
 * Three faction behaviours, numbered implicitly from 0 to 2.
 */
namespace Rendania.WorldMap.Model
{
    public enum FactionBehaviour
    {
        Agricultural, Prosperous, Reckless
    }
}
