/*
 * Recipe asset holding the produced good, the required goods sets and the base production time.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Recipe/Workshop Recipe")]
public class WorkshopRecipeModel : RecipeModel {
	public GoodRef producedGood;
	public GoodsSet[] requiredGoods;
	public float productionTime;

	public override string GetProducedGood() => producedGood.Name;
}
}
