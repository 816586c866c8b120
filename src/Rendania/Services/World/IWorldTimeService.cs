/*
 * Publishes elapsed world time as a float reactive property for subscribers.
 */
using UniRx;

namespace Rendania.Services.World
{
    public interface IWorldTimeService : IService
    {
        ReactiveProperty<float> ElapsedTime { get; }
    }
}
