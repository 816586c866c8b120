using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.Services;
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class BuildDataRuntimeTools : Serviceable
	{
		public static void SetDebugBiome(string biomeName) => Build.debugBiom = Settings.GetBiome(biomeName);

		public static void SetDebugMap(string mapName) => Build.debugMap = Settings.GetMap(mapName);

		public static void SetDebugBiome(int difficultyIndex) => Build.debugDifficulty = Settings.difficulties[difficultyIndex];

		public static void ClearDebugs()
		{
			Build.debugBiom = null;
			Build.debugMap = null;
			Build.debugDifficulty = null;
		}
	}
}
