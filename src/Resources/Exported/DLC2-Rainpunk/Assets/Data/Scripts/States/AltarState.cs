using System;

namespace Rendania.Buildings
{
[Serializable]
public class AltarState : BuildingState
{
}
}
