using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services
{
    // Goods produced in a building, as the production service reports them.
    public class BuildingProductionEvent
    {
        /// <summary>
        /// The building's model, not the placed building.
        /// </summary>
        public BuildingModel building;
        public Good good;
    }
}
