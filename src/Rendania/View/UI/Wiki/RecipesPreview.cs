/*
 * Adds to the simple building preview one text per recipe, each naming the good that recipe
 * produces.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// A building in the wiki, with the goods of its recipes.
    /// </summary>
    public abstract class RecipesPreview : SimplePreview
    {
        [SerializeField] List<TMP_Text> recipesTexts = new List<TMP_Text>();

        protected void Show(BuildingModel model, IEnumerable<RecipeModel> recipes)
        {
            base.Show(model);

            var index = 0;
            // Three recipes fill texts 0 to 2, and HideRest gets 3.
            foreach (var recipe in recipes)
                GetOrCreate(recipesTexts, index++).text = Settings.GetGood(recipe.GetProducedGood()).displayName.Text;

            HideRest(recipesTexts, index);
        }
    }
}
