/*
 * Graphics presets as bit flags; Custom is zero, so HasFlag(Custom) is true for every value.
 */
using System;

namespace Rendania.Model.Options
{
    [Flags]
    public enum GraphicsLevel
    {
        Custom = 0,
        High = 1,
        Medium = 2,
        Low = 4,
        Rec = 8,
    }
}
