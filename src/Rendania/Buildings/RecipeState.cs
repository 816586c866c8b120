/*
 * Holds a building's setting for one recipe, named by model, with its priority, last-picked time
 * and an active flag that starts true.
 */
using Rendania.Model;
using Rendania.Model.State;
using Newtonsoft.Json;
using Rendania.Buildings;
using Rendania;
using Rendania.Services;
using Rendania.Buildings.UI;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Buildings
{
public class RecipeState
{
    public string model;
    public int prio;
    public float lastPicked;
    public bool active = true;

    public RecipeState()
    {
    }

    public RecipeState(string model)
    {
        this.model = model;
    }
}
}
