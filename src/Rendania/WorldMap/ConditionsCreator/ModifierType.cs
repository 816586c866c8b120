/*
 * Flags where WorldMap is 0, the empty set; Daily | Difficulty gives 3.
 */
using System;
namespace Rendania.WorldMap.ConditionsCreator
{
    [Flags]
    public enum ModifierType
    {
        WorldMap = 0, Daily = 1, Difficulty = 2, 
    }
}
