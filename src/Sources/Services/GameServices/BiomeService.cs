using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.WorldMap;

namespace Rendania.Services
{
    public interface IBiomeService : IGameService
    {
        BiomeModel CurrentBiome { get; }
        BiomeGraphicsConfig Graphics { get; }
        DifficultyModel Difficulty { get; }
        BiomeOrdersConfig Orders { get; }
        BiomGenerationModel Generation { get; }
        HostilityDifficulty Hostility { get; }
        BiomeBlueprintsConfig Blueprints { get; }
        BiomeReputationConfig Reputation { get; }
        int DifficultyIndex { get; }
    }
}
