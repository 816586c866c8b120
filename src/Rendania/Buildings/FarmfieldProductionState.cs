/*
 * Farmfield growth record holding the product fixed at planting.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class FarmfieldProductionState : ProductionState
{
    public Good product;
}
}
