/*
 * Adds, removes and queries named perks with stack counts. Every add must pass the hidden flag,
 * and duration defaults to 0.
 */
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Services
{
    public interface IPerksService : IGameService
    {
        void AddPerk(string name, bool hidden, float duration = 0f);
        void RemovePerk(string name);
        bool HasPerk(string name);
        bool HasPerk(EffectModel model);
        int GetStacks(string name);
    }
}
