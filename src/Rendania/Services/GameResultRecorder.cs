using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services
{
    // What a finished game leaves in the meta and world states (the player's statistics are StatsService's, the years
    // spent CalendarService's): the experience earned with reputation
    // (granted when the world map opens next), and for a won game the new town on the world map, the daily challenge's
    // record and the embark's rewards.
    public class GameResultRecorder : Serviceable
    {
        MetaConditionsState Conditions => MetaStateService.GameConditions;

        public void Record(bool hasWon)
        {
            // Experience is added rather than set, so it piles up until it is granted.
            MetaStateService.Rewards.expToGrant += GetExp(hasWon);

            if (!hasWon)
                return;

            RecordTown();
            if (Conditions.isDailyChallange)
                DailyService.MarkAsCompleted(BiomeService.Difficulty);
            GrantRewards();
        }

        // the biome's ratio of experience to each reputation point; a lost game without any point still earns a little
        int GetExp(bool hasWon)
        {
            // Reputation is truncated before the ratio is applied: 7.9 points with ratio 1.3 give
            // 7 × 1.3 = 9.1, rounded to 9.
            var reputation = (int)ReputationService.Reputation.Value;
            if (!hasWon && reputation == 0)
                return Biome.expForLooseWithoutPoints;

            return Mathf.RoundToInt(reputation * (hasWon ? Biome.reputationToExpWinRatio : Biome.reputationToExpLooseRatio));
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
