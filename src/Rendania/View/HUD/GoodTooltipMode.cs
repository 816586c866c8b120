/*
 * Flags; for example Label | Sum gives 9, and None is bit 128, not 0.
 */
using System;

namespace Rendania.View.HUD
{
    [Flags]
    public enum GoodTooltipMode
    {
        Default = 0, Label = 1, BuyValue = 2, SellValue = 4, Sum = 8, None = 128
    }
}
