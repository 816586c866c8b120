/*
 * Flags, so targets combine: Building | Villager gives 3, and None is 0.
 */
using System;

namespace Rendania.Tools.Recording
{
    [Flags]
    public enum RecordingTarget
    {
        None = 0, Building = 1, Villager = 2
    }
}
