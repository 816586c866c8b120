using Rendania.Services;

namespace Rendania.Tools.Runtime
{
    public class ReputationRuntimeTools : Services.Serviceable
    {
        public static void AddReputation(float amount)
            => ReputationService.AddReputationPoints(amount, ReputationChangeSource.Other);

        public static void AddResolveReputation(float amount)
            => ReputationService.AddReputationPoints(amount, ReputationChangeSource.Resolve);

        public static void AddReputationPenalty(float amount)
            => ReputationService.AddReputationPenalty(amount, ReputationChangeSource.Other);
    }
}
