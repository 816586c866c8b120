using System;

namespace Rendania.Buildings
{
[Serializable]
public class DecorationState : BuildingState
{
}
}
