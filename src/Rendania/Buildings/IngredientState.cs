using System;
using System.Linq;
using Rendania.Model;

namespace Rendania.Buildings
{
/// <summary>
/// One allowed ingredient of a recipe set; disallowed ones are skipped and a higher priority is
/// tried first.
/// </summary>
[Serializable]
public class IngredientState
{
    public Good good;
    public bool allowed = true;
    public int priority;

    // one set of allowed ingredients for each set of goods a recipe requires
    public static IngredientState[][] CreateFor(GoodsSet[] requiredGoods) =>
        requiredGoods.Select(set => set.goods.Select(g => new IngredientState { good = g.ToGood() }).ToArray()).ToArray();
}
}
