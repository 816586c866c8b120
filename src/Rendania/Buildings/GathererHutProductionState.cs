/*
 * Production of one gatherer hut workplace, together with its main product.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class GathererHutProductionState : ProductionState
{
    public Good mainProduct;
}
}
