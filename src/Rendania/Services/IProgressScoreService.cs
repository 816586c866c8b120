/*
 * Exposes one integer score through a parameterless GetScore, with no events.
 */
namespace Rendania.Services
{
    public interface IProgressScoreService : IGameService
    {
        int GetScore();
    }
}
