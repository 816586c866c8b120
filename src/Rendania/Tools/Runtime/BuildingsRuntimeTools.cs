/*
 * Console commands that lock or unlock a building in the current game and simulate reputation
 * reward rolls over many games.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Services.Meta;
using Rendania.WorldMap;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class BuildingsRuntimeTools : Serviceable
	{
		[Command("buildings.unlock", "Unlocks the building with the given name in the current game.")]
		public static void Unlock(string name)
		{
			GameContentService.Unlock(Settings.GetBuilding(name));
		}

		[Command("buildings.lock", "Locks the building with the given name in the current game.")]
		public static void Lock(string name)
		{
			GameContentService.Lock(Settings.GetBuilding(name));
		}

		[Command("buildings.test-rolls", "Simulates the reputation reward rolls of the given number of games and logs and returns the results.")]
		public static string TestRolls(int games, bool unlockAll = true)
		{
			// With unlockAll, the meta level is set to the last index of the level table,
			// consuming level rewards on the way, before DebugRolls runs.
			if (unlockAll)
				MetaRuntimeTools.SetLevel(Settings.metaConfig.levels.Length - 1);

			// Races are filled before the rolls so DebugRolls runs against that state. The result
			// is both logged and returned.
			VillagerRuntimeTools.FillAllRaces();

			var logs = ReputationRewardsService.DebugRolls(games);

			Log.Info(logs);

			return logs;
		}
	}
}
