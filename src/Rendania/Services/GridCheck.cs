/*
 * Combinable grid check flags, each a distinct bit from 1 to 8, with None at zero.
 */
using System;
using Rendania.Buildings;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    [Flags]
    public enum GridCheck
    {
        None = 0,
        Grid = 1 << 0,
        GridOnlyOthers = 1 << 1,
        Glades = 1 << 2,
        Self = 1 << 3,
    }
}
