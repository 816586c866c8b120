using Rendania.Model.State;

namespace Rendania.Services
{
    // What a finished game leaves in the meta and world states (the player's statistics are StatsService's): the years
    // spent (the world's calendar counts them when the map is loaded next), and for a won game the new town on the world
    // map, the daily challenge's record and the embark's rewards.
    public class GameResultRecorder : Serviceable
    {
        MetaConditionsState Conditions => MetaStateService.GameConditions;

        public void Record(bool hasWon)
        {
            WorldStateService.WorldState.inGameYears += CalendarService.Year;

            if (!hasWon)
                return;

            RecordTown();
            if (Conditions.isDailyChallange)
                DailyService.MarkAsCompleted(BiomeService.Difficulty);
            GrantRewards();
        }

        void RecordTown()
        {
            var world = WorldStateService.WorldState;
            world.wonField = Conditions.worldField;
            world.wonFieldPopulation = VillagersService.VillagerCount;
            world.wonFieldScore = ProgressScoreService.GetScore();
        }

        void GrantRewards()
        {
            foreach (var reward in Conditions.rewards)
                MetaEconomyService.Add(reward);
        }
    }
}
