/*
 * One workplace's running production, carrying the product it will yield.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class BlightPostProductionState : ProductionState
{
    public Good product;
}
}
