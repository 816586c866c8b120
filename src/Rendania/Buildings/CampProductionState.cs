/*
 * Per-workplace camp production record that also holds the main good produced.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class CampProductionState : ProductionState
{
    public Good mainProduct;
}
}
