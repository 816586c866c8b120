using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.Services.Orders;
using UnityEngine;

namespace Rendania.Tools.Runtime
{
	public class GameplayRuntimeTools : Serviceable
	{
		public static void WinGame()
		{
			ReputationService.AddReputationPoints(ReputationService.GetReputationToWin() - ReputationService.Reputation.Value);
		}

		public static void LooseGame()
		{
			ReputationService.Abandon();
		}

		public static void SaveGame()
		{
			StateService.SaveState().Forget();
		}
	}
}
