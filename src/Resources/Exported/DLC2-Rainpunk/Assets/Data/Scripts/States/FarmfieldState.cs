using System;

namespace Rendania.Buildings
{
[Serializable]
public class FarmfieldState : BuildingState
{
    public bool plowed;
    public FarmfieldProductionState production = new();
}
}
