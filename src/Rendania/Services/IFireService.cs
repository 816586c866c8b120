/*
 * Reads and sets per hearth how many stacks of a sacrifice recipe run, and gives each recipe's
 * maximum.
 */
using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IFireService : IGameService
    {
        int GetStacks(Hearth hearth, HearthSacrificeRecipe recipe);
        int GetMaxStacks(HearthSacrificeRecipe recipe);
        void SetStacks(Hearth hearth, HearthSacrificeRecipe recipe, int stacks);
    }
}
