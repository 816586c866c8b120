/*
 * Console command that pushes true into the world blackboard's custom game popup stream, leaving
 * the opening to its subscribers.
 */
using Rendania.Services;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class CustomGameRuntimeTools : Serviceable
	{
		[Command("custom-game.popup", "Opens the custom game popup on the world map.")]
		public static void ShowPopup() => WorldBlackboardService.CustomGamePopupRequested.OnNext(true);
	}
}
