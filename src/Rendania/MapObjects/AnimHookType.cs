/*
 * Serializable animation hook kinds, numbered in steps of ten from zero.
 */
using System;

namespace Rendania.MapObjects
{
    [Serializable]
    public enum AnimHookType
    {
        Construction = 0,
        Resting = 10,
        Planting = 20,
        Harvesting = 30,
        Gathering = 40,
        Cart = 50,
    }
}
