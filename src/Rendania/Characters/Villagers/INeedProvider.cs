/*
 * Lets a building report whether it can serve a villager's need or has a recipe for it, and then
 * serve it.
 */
using Rendania.Buildings;
using Rendania.Model;

namespace Rendania.Characters.Villagers
{
    public interface INeedProvider
    {
        Building Building { get; }
        bool RequireEntrance { get; }

        bool CanServe(NeedModel need);
        bool HasRecipeFor(NeedModel need);
        void Serve(Villager villager, NeedModel need);
    }
}
