/*
 * Declares read-only game-mode queries: challenge and custom-game flags, blight activity and
 * blight rates.
 */
namespace Rendania.Services
{
    public interface IConditionsService : IGameService
    {
        bool IsChallange();
        bool IsCustomGame();
        bool IsBlightActive();
        float GetBlightFootprintRate();
        float GetBlightCoruptionRate();
    }
}
