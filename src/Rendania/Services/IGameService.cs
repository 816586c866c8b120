/*
 * Marker interface that sets game services apart; it adds no members to IService.
 */
namespace Rendania.Services
{
    public interface IGameService : IService
    {
    }
}
