/*
 * Console commands that set or clear static biome, map and difficulty overrides on Build, each
 * looked up from settings, which the next game is forced to use. Clearing sets all three back to
 * null.
 */
using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.Services;
using Rendania.WorldMap;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class BuildDataRuntimeTools : Serviceable
	{
		[Command("build.debug-biome", "Sets the biome that the next game is forced to use.")]
		public static void SetDebugBiome(string biomeName) => Build.debugBiom = Settings.GetBiome(biomeName);

		[Command("build.debug-map", "Sets the map that the next game is forced to use.")]
		public static void SetDebugMap(string mapName) => Build.debugMap = Settings.GetMap(mapName);

		/// <summary>
		/// The console reaches this through its own alias, while the C# name overloads the biome
		/// setter by parameter type. An index outside the difficulties collection throws.
		/// </summary>
		[Command("build.debug-difficulty", "Sets the difficulty, by index, that the next game is forced to use.")]
		public static void SetDebugBiome(int difficultyIndex) => Build.debugDifficulty = Settings.difficulties[difficultyIndex];

		[Command("build.clear-debugs", "Clears the forced biome, map and difficulty.")]
		public static void ClearDebugs()
		{
			Build.debugBiom = null;
			Build.debugMap = null;
			Build.debugDifficulty = null;
		}
	}
}
