/*
 * Farm recipe: the good it yields and its production time. The good's name is reported as the
 * produced good.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Recipe/Farm Recipe")]
    public class FarmRecipeModel : RecipeModel
    {
        public GoodRef producedGood;
        public float productionTime;

        public override string GetProducedGood() => producedGood.Name;
    }
}
