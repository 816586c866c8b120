/*
 * Exposes the caravan pick state and whether a caravan index can be picked.
 */
using Rendania.Model;

namespace Rendania.Services.World
{
    public interface IWorldPollsService : IService
    {
        IPickState GetCaravanPickState();

        bool CanPickCaravan(int index);

        bool HavePollForCaravan();

    }
}
