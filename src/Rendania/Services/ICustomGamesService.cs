/*
 * Exposes the CustomGamesState and a method for saving a CustomGameLayout.
 */
using Rendania.Model.State.CustomGames;

namespace Rendania.Services
{
    public interface ICustomGamesService : IMetaService
    {
        CustomGamesState State { get; }

        void SaveLayout(CustomGameLayout layout);
    }
}
