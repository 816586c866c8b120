/*
 * Per-workplace collector production record holding the product fixed when work starts.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class CollectorProductionState : ProductionState
{
    public Good product;
}
}
