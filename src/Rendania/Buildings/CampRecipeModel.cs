/*
 * Camp recipe asset: the good it yields, referenced through a GoodRef, and its production time.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings {
[CreateAssetMenu(menuName = "Rendania/Recipe/Camp Recipe")]
public class CampRecipeModel : RecipeModel {
	public GoodRef refGood;
	public float productionTime;

	public override string GetProducedGood() => refGood.Name;
}
}
