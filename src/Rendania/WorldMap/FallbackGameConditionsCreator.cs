/*
 * Creates game conditions with no player choices and passes them to the regular creator. It uses a
 * random pickable biome, a caravan from a random seed, the debug or first pickable difficulty, a
 * random untaken field other than the origin, and zero embark points. The picks are unseeded, so
 * each call can differ.
 */
using Rendania.Model;
using Rendania.Services.Meta;
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap
{
    public class FallbackGameConditionsCreator : RegularGameConditionsCreator
    {
        public void CreateConditions()
        {
            CreateConditions(GetRandomBiome(), GenerateRandomCaravan(), GetDifficulty(), GetRandomField(), 0);
        }


        BiomeModel GetRandomBiome()
        {
            return Settings.biomes
                .Where(b => b.canBePicked)
                .ToArray()
                .RandomElement();
        }

        Vector3Int GetRandomField()
        {
            return WorldStateService.Fields.Values
                .Where(f => f.taken == false && f.field != Vector3Int.zero)
                .ToArray()
                .RandomElement().field;
        }

        Rendania.Model.State.EmbarkCaravanState GenerateRandomCaravan()
        {
            return new CaravanGenerator(RNG.Int(), 1).Generate().First();
        }

        DifficultyModel GetDifficulty()
        {
            if (IsDebugMode && Build.debugDifficulty != null)
                return Build.debugDifficulty;
            // First throws InvalidOperationException when no difficulty can be picked.
            return Settings.difficulties.Where(d => d.canBePicked).First();
        }
    }
}
