/*
 * Recipe asset naming one produced good, a production time and sets of required goods.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Recipe/Blight Post Recipe")]
    public class BlightPostRecipeModel : RecipeModel
    {
        public GoodRef producedGood;
        public float productionTime;
        /// <summary>
        /// Starts as an empty array, so an asset without inputs holds no null.
        /// </summary>
        public GoodsSet[] requiredGoods = new GoodsSet[0];

        public override string GetProducedGood() => producedGood.Name;
    }
}
