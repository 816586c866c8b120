/*
 * Offers game time as plain float getters read on demand, and as ReactiveTime, which pushes to
 * subscribers only when its value changes.
 */
using UniRx;

namespace Rendania.Services
{

public interface IGameTimeService : IGameService
{
  float Time { get; }
  float UnscaledTime { get; }
  float DeltaTime { get; }
  float UnscaledDeltaTime { get; }
  float ClampedDeltaTime { get; }

  ReactiveProperty<float> ReactiveTime { get; }
}
}
