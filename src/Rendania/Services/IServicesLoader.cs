/*
 * Single-method contract whose Load returns a UniTask for callers to await.
 */
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
    public interface IServicesLoader
    {
        UniTask Load();
    }
}
