using System;
using Rendania.Model;

namespace Rendania.Buildings
{
/// <summary>
/// One per workplace in ExtractorState.production; adds the produced good to the base production
/// state.
/// </summary>
[Serializable]
public class ExtractorProductionState : ProductionState
{
    public Good product;
}
}
