/*
 * Console commands that add reputation points or a reputation penalty through the reputation
 * service, tagging each change with a source.
 */
using Rendania.Services;
using QFSW.QC;

namespace Rendania.Tools.Runtime
{
    public class ReputationRuntimeTools : Services.Serviceable
    {
        [Command("reputation.add", "Adds the given amount of reputation.")]
        public static void AddReputation(float amount)
            => ReputationService.AddReputationPoints(amount, ReputationChangeSource.Other);

        [Command("reputation.add-resolve", "Adds the given amount of reputation as if it came from resolve.")]
        public static void AddResolveReputation(float amount)
            => ReputationService.AddReputationPoints(amount, ReputationChangeSource.Resolve);

        [Command("reputation.add-penalty", "Adds the given amount of reputation penalty.")]
        public static void AddReputationPenalty(float amount)
            => ReputationService.AddReputationPenalty(amount, ReputationChangeSource.Other);
    }
}
