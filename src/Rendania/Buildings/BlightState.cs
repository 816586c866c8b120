/*
 * The blight of a building: the building's id and one cyst state per cyst, each starting inactive.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rendania.Buildings
{
[Serializable]
public class BlightState
{
    public int building;
    public List<CystState> cysts = new();

    [JsonConstructor]
    BlightState() { }

    /// <summary>
    /// For example, a cystsAmount of 3 gives three inactive cysts.
    /// </summary>
    public BlightState(int cystsAmount, int building)
    {
        this.building = building;

        for (int i = 0; i < cystsAmount; i++)
        {
            cysts.Add(new CystState());
        }
    }
}

[Serializable]
public class CystState
{
    public bool active;
}
}
