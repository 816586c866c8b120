/*
 * Priority panel for a building's construction priority: it reads constructionPriority from the
 * building state and changes it through BuildingsService.
 */
namespace Rendania.Buildings.UI
{
    public class ConstructionPriorityPanel : BasePriorityPanel
    {
        private Building building;

        protected override int Prio => building.BuildingState.constructionPriority;

        public void SetUp(Building building)
        {
            // The building must be assigned before the base SetUp runs, because that call reads
            // Prio.
            this.building = building;
            SetUp();
        }

        protected override void ChangePriority(int newValue)
        {
            // With the modifier held, the change goes to ChangeGlobalPriorityTo instead of this
            // building alone.
            if (InputService.IsTriggering(MB.InputConfig.InputModifierMore))
            {
                BuildingsService.ChangeGlobalPriorityTo(building, newValue);
            }
            else
            {
                BuildingsService.ChangePriorityTo(building, newValue);
            }
        }
    }
}
