/*
 * Base service contract: a Load call returning UniTask, Loaded and LoadingStarted flags, adding
 * and removing loading callbacks, and an OnDestroy hook.
 */
using Cysharp.Threading.Tasks;
using System;

namespace Rendania.Services
{
    public interface IService
    {
        bool Loaded { get; }
        bool LoadingStarted { get; }

        UniTask Load();
        void AddLoadingCallback(Action action);
        void RemoveLoadingCallback(Action action);
        void OnDestroy();
    }
}
