/*
 * Console switches for the static DebugModes flags. Each property is write-only, so the console
 * can set a flag but never read it back, and the value goes straight through. One combined command
 * turns on the natural resources and construction modes and then unlocks everything through
 * MetaRuntimeTools.
 */
using Rendania.Services;
using QFSW.QC;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class DebugModesRuntimeTools : Serviceable
	{
		[Command("debug.natural-resources", "Turns the natural resources debug mode on or off.")]
		public static bool NaturalResources
		{
			set => DebugModes.NaturalResources = value;
		}

		[Command("debug.construction", "Turns the construction debug mode on or off.")]
		public static bool Construction
		{
			set => DebugModes.Construction = value;
		}

		[Command("debug.orders", "Turns the orders debug mode on or off.")]
		public static bool Orders
		{
			set => DebugModes.Orders = value;
		}

		[Command("debug.relics", "Turns the relics debug mode on or off.")]
		public static bool Relics
		{
			set => DebugModes.Relics = value;
		}

		[Command("debug.goals", "Turns the goals debug mode on or off.")]
		public static bool Goals
		{
			set => DebugModes.Goals = value;
		}

		[Command("debug.seasons", "Turns the seasons debug mode on or off.")]
		public static bool Seasons
		{
			set => DebugModes.Seasons = value;
		}

		[Command("debug.cornerstones", "Turns the cornerstones debug mode on or off.")]
		public static bool Cornerstones
		{
			set => DebugModes.Cornerstones = value;
		}

		[Command("debug.daily", "Turns the daily debug mode on or off.")]
		public static bool Daily
		{
			set => DebugModes.Daily = value;
		}

		[Command("debug.world-map", "Turns the world map debug mode on or off.")]
		public static bool WorldMap
		{
			set => DebugModes.WorldMap = value;
		}

		[Command("debug.mode", "Turns on the natural resources and construction debug modes and unlocks everything.")]
		public static void DebugeMode()
		{
			// The two flags are set first, and UnlockEverything catches and logs its own
			// exceptions, so a failure there leaves both modes on.
			NaturalResources = true;
			Construction = true;
			// Passing false means that, besides completing meta progress, every building is
			// unlocked when a game is running.
			MetaRuntimeTools.UnlockEverything(false);
		}

		[Command("debug.io-exception", "Turns the simulated IO exception debug mode on or off.")]
		public static bool IOException { set => DebugModes.IOException = value; }

		[Command("debug.twitch-chat", "Turns the simulated Twitch chat problems debug mode on or off.")]
		public static bool TwitchChatProblems { set => DebugModes.TwitchChatProblems = value; }
	}
}
