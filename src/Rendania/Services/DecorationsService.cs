/*
 * Keeps a running decoration score per tier. Registering a decoration adds its model's score to
 * that tier, and unregistering subtracts the same amount, so each register needs a matching
 * unregister for the totals to stay right.
 */
using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Services
{
    // The decoration score the settlement's finished decorations give to each decoration tier.
    public class DecorationsService : GameService, IDecorationsService
    {
        readonly Dictionary<DecorationTier, int> scores = new Dictionary<DecorationTier, int>();

        public void Register(Decoration decoration) => AddScore(decoration.model, decoration.model.decorationScore);

        public void Unregister(Decoration decoration) => AddScore(decoration.model, -decoration.model.decorationScore);

        void AddScore(DecorationModel model, int score)
        {
            // Models without a tier are skipped. A tier not yet in the dictionary starts from 0,
            // so registering a score of 5 gives 0 + 5 = 5.
            if (model.hasDecorationTier)
                scores[model.tier] = scores.GetValueOrDefault(model.tier) + score;
        }
    }
}
