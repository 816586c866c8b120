using Rendania.Buildings;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// An institution in the wiki: the building, with the goods its services use.
    /// </summary>
    public class InstitutionPreview : RecipesPreview
    {
        /// <summary>
        /// Passes the institution's own recipes to the shared recipes list.
        /// </summary>
        public void Show(InstitutionModel model) => Show(model, model.recipes);
    }
}
