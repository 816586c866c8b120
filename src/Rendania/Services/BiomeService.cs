/*
 * Picks the run's biome, difficulty and blueprints from the meta state's game conditions when the
 * service loads, then awaits the biome's graphics config. Orders, Generation, Hostility and
 * Reputation aren't stored but are read through the per-difficulty data each time, so every member
 * holds a value only after OnLoading has set CurrentBiome and Difficulty.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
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

    // The biome and difficulty that the settlement was embarked on (the meta state's game conditions), with the
    // biome's configs for that difficulty; a custom game picks its own blueprints config.
    public class BiomeService : GameService, IBiomeService
    {
        public BiomeModel CurrentBiome { get; private set; }
        public BiomeGraphicsConfig Graphics { get; private set; }
        public DifficultyModel Difficulty { get; private set; }
        public BiomeOrdersConfig Orders => Data.orders;
        public BiomGenerationModel Generation => Data.generation;
        public HostilityDifficulty Hostility => Data.hostility;
        public BiomeBlueprintsConfig Blueprints { get; private set; }
        public BiomeReputationConfig Reputation => Data.reputation;
        public int DifficultyIndex => Difficulty.index;

        /// <summary>
        /// GetDataFor runs again on each read, so the value follows CurrentBiome and Difficulty
        /// instead of caching one result.
        /// </summary>
        private BiomeDifficultyData Data => CurrentBiome.difficulty.GetDataFor(Difficulty);

        // a new game's conditions are there once the state is
        protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

        protected override async UniTask OnLoading()
        {
            var conditions = Serviceable.MetaStateService.GameConditions;
            CurrentBiome = Serviceable.Settings.GetBiome(conditions.biome);
            // First throws if no difficulty carries the conditions' name, and it takes the
            // earliest when names repeat.
            Difficulty = Serviceable.Settings.difficulties.First(d => d.Name == conditions.difficulty);
            // Non-custom games read Data, which needs both CurrentBiome and Difficulty, so this
            // step has to stay after the two lines above.
            Blueprints = conditions.isCustomGame
                ? Serviceable.Settings.customGameConfig.blueprintsConfigs.First(b => b.Name == conditions.blueprintsConfig)
                : Data.blueprints;
            // Graphics stays null until this await completes, after the other three values are
            // set.
            Graphics = await CurrentBiome.graphics.LoadAsync<BiomeGraphicsConfig>(DestroyToken);
        }
    }
}
