/*
 * Exposes four completion sources, for meta, capital, world and game. Each sits in a
 * ReactiveProperty, so a holder can swap in a new source and subscribers see the change.
 */
using Cysharp.Threading.Tasks;
using UniRx;

namespace Rendania.Services
{
    public interface ISavesSupportService : IMetaService
    {
        ReactiveProperty<UniTaskCompletionSource> MetaResolveTask { get; }
        ReactiveProperty<UniTaskCompletionSource> CapitalResolveTask { get; }
        ReactiveProperty<UniTaskCompletionSource> WorldResolveTask { get; }
        ReactiveProperty<UniTaskCompletionSource> GameResolveTask { get; }
    }
}
