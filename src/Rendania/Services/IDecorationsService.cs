/*
 * Declares a Register and Unregister pair for Decoration instances.
 */
using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IDecorationsService : IGameService
    {
        void Register(Decoration decoration);
        void Unregister(Decoration decoration);
    }
}
