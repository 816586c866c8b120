/*
 * Tracks daily completion for each difficulty. GetRewardsFor takes a base reward list and returns
 * a reward list for that difficulty.
 */
using System.Collections.Generic;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IDailyService : IMetaService
    {
        bool AnyDifficultyCompletedToday();
        bool IsCompletedToday(DifficultyModel difficulty);
        void MarkAsCompleted(DifficultyModel difficulty);
        List<MetaCurrency> GetRewardsFor(DifficultyModel difficulty, List<MetaCurrency> baseRewards);
    }
}
