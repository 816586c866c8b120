/*
 * Declares setting and clearing string-keyed states, each with single-key and key-array overloads,
 * plus setting an event.
 */
namespace Rendania.Services
{
    public interface ICorsairService : IService
    {
        void SetState(string key);
        void SetState(string[] keys);
        void SetEvent(string key);
        void ClearState(string key);
        void ClearState(string[] key);
    }
}
