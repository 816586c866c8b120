using System.Collections.Generic;
using Rendania.Buildings;
using TMPro;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// An institution in the wiki: the building, with the goods its services use.
    /// </summary>
    public class InstitutionPreview : SimplePreview
    {
        [SerializeField] List<TMP_Text> recipesTexts = new List<TMP_Text>();

        public void Show(InstitutionModel model)
        {
            base.Show(model);

            var index = 0;
            foreach (var recipe in model.recipes)
                GetOrCreate(recipesTexts, index++).text = Settings.GetGood(recipe.GetProducedGood()).displayName.Text;

            HideRest(recipesTexts, index);
        }
    }
}
