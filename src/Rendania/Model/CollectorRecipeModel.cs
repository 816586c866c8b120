/*
 * Recipe asset with one produced good and a production time; GetProducedGood reports the good by
 * name.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Recipe/Collector Recipe")]
    public class CollectorRecipeModel : RecipeModel
    {
        public GoodRef producedGood;
        public float productionTime;

        public override string GetProducedGood() => producedGood.Name;
    }
}
