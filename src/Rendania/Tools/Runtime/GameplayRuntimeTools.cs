/*
 * Console commands that win the game by topping up reputation, abandon the settlement, or start a
 * save.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.Orders;
using Rendania.Services;
using Rendania.Services.Orders;
using QFSW.QC;
using UnityEngine;

namespace Rendania.Tools.Runtime
{
	public class GameplayRuntimeTools : Serviceable
	{
		[Command("game.win", "Adds the reputation still needed to win the game.")]
		public static void WinGame()
		{
			// Adds the gap to the target: with 20 needed and 14 held, 6 points are added. At or
			// above the target, the difference passed is zero or negative.
			ReputationService.AddReputationPoints(ReputationService.GetReputationToWin() - ReputationService.Reputation.Value);
		}

		[Command("game.lose", "Abandons the settlement, losing the game.")]
		public static void LooseGame()
		{
			ReputationService.Abandon();
		}

		[Command("game.save", "Saves the game state.")]
		public static void SaveGame()
		{
			// Forget starts the save without awaiting it, so the command returns before saving
			// ends.
			StateService.SaveState().Forget();
		}
	}
}
