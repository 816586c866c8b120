/*
 * Bundles one recipe result for the recipes popup, either for an existing workshop with its live
 * recipe state or for a workshop type alone, in which case workshop and state stay null.
 */
using Rendania.Buildings;

namespace Rendania.View.Popups.Recipes
{
    public struct RecipeData
    {
        public Workshop workshop;
        public WorkshopModel workshopModel;
        public WorkshopRecipeModel model;
        public WorkshopRecipeState state;

        public RecipeData(Workshop workshop, WorkshopRecipeModel model, WorkshopRecipeState state)
        {
            this.workshop = workshop;
            this.model = model;
            this.state = state;
            // Read from the workshop, so that argument must not be null.
            workshopModel = workshop.model;
        }

        public RecipeData(WorkshopModel workshopModel, WorkshopRecipeModel model)
        {
            this.workshopModel = workshopModel;
            this.model = model;
            state = null;
            workshop = null;
        }
    }
}
