/*
 * Serializable difficulty bit flags, so Easy | Hard forms one combined value.
 */
using System;

namespace Rendania.Model.Orders
{
    [Flags]
    [Serializable]
    public enum OrderDifficulty
    {
        None = 0,
        Easy = 1,
        Medium = 2,
        Hard = 4,
    }
}
