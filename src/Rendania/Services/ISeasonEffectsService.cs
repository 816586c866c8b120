/*
 * Checks whether conditional or simple seasonal effects are reached, and reports activation
 * progress and charging by effect name.
 */
using Rendania.Model;

namespace Rendania.Services
{
    public interface ISeasonEffectsService : IService
    {
        bool IsReached(ConditionalSeasonalEffectModel effect);
        bool IsReached(SimpleSeasonalEffectModel effect);
        float GetActivationProgress(string seasonalEffectName);
        bool IsCharging(string seasonalEffectName);
    }
}
