/*
 * A mine recipe: the ore it needs, the good it yields and how long one production takes.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Recipe/Mine Recipe")]
public class MineRecipeModel : RecipeModel {
	public OreModel ore;
	public GoodRef producedGood;
	public float productionTime;

	public override string GetProducedGood() => producedGood.Name;
}
}
