/*
 * Loads save data asynchronously as a generic type from a path with a display name for the file.
 * It also holds a SaveCorruptionTask in a reactive property.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.SaveSupport;
using UniRx;

namespace Rendania.Services
{
    public interface ISavesIOService : IService
    {
        ReactiveProperty<SaveCorruptionTask> CorruptionTask { get; }

        UniTask<T> Get<T>(string path, string fileDisplayName);
    }
}
