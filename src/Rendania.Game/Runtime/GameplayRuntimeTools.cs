using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.Entities;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.Services.Orders;
using Rendania.Tweaks;
using Rendania.View.HUD.SelectedTile.Description;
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
