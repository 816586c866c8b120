using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class IngredientState
{
    public Good good;
    public bool allowed = true;
    public int priority;
}
}
