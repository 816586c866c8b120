using Rendania.Buildings;

namespace Rendania.View.UI.Wiki
{
    /// <summary>
    /// A workshop in the wiki: the building, with the goods its recipes produce.
    /// </summary>
    public class WorkshopPreview : RecipesPreview
    {
        /// <summary>
        /// Passes the workshop's own recipes to the shared recipes list.
        /// </summary>
        public void Show(WorkshopModel model) => Show(model, model.recipes);
    }
}
