/*
 * Service contract for registering and unregistering IBackable objects.
 */
namespace Rendania.Services
{
    public interface IBackableService : IService
    {
        void Register(IBackable backable);
        void Unregister(IBackable backable);
    }
}
