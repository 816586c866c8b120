/*
 * Each status update first tries to house a homeless villager in the best free house for its race.
 * It then adds or removes the race's homeless penalty to match. A race without a penalty gets no
 * effect change.
 */
namespace Rendania.Characters.Villagers
{
    // Villagers without a house look for one; until they find it they suffer their race's homeless penalty.
    public class Homeless : VillagerNeed
    {
        public override void UpdateStatus(Villager villager)
        {
            if (!villager.HaveHouse())
            {
                TryFindHouse(villager);
            }

            var penalty = villager.raceModel.homelessPenalty;
            if (penalty == null)
            {
                return;
            }

            // HaveHouse is asked again because the search above may just have found a house.
            if (villager.HaveHouse())
            {
                villager.RemoveEffect(penalty);
            }
            else
            {
                villager.AddEffect(penalty);
            }
        }

        void TryFindHouse(Villager villager)
        {
            var house = BuildingsFinderService.FindBestFreeHouse(villager.raceModel);
            if (house == null)
            {
                return;
            }

            house.Join(villager);
            villager.state.house = house.Id;
            villager.needsBrain.RefreshHousingNeeds();
        }
    }
}
