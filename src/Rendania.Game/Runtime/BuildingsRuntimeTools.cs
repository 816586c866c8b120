using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Meta;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Services.Meta;
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class BuildingsRuntimeTools : Serviceable
	{
		public static void Unlock(string name)
		{
			GameContentService.Unlock(Settings.GetBuilding(name));
		}

		public static void Lock(string name)
		{
			GameContentService.Lock(Settings.GetBuilding(name));
		}

		public static string TestRolls(int games, bool unlockAll = true)
		{
			if (unlockAll)
				MetaRuntimeTools.SetLevel(Settings.metaConfig.levels.Length - 1);

			VillagerRuntimeTools.FillAllRaces();

			var logs = ReputationRewardsService.DebugRolls(games);

			Log.Info(logs);

			return logs;
		}
	}
}
