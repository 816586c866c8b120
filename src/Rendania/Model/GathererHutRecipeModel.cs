/*
 * Gatherer hut recipe. It reports refGood's name as the produced good and holds a production time.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Recipe/Gatherer Hut Recipe")]
    public class GathererHutRecipeModel : RecipeModel
    {
        public GoodRef refGood;
        public float productionTime;

        public override string GetProducedGood() => refGood.Name;
    }
}
