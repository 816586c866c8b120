using Rendania.Services;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class DebugModesRuntimeTools : Serviceable
	{
		public static bool NaturalResources
		{
			set => DebugModes.NaturalResources = value;
		}

		public static bool Construction
		{
			set => DebugModes.Construction = value;
		}

		public static bool Orders
		{
			set => DebugModes.Orders = value;
		}

		public static bool Relics
		{
			set => DebugModes.Relics = value;
		}

		public static bool Goals
		{
			set => DebugModes.Goals = value;
		}

		public static bool Seasons
		{
			set => DebugModes.Seasons = value;
		}

		public static bool Cornerstones
		{
			set => DebugModes.Cornerstones = value;
		}

		public static bool Daily
		{
			set => DebugModes.Daily = value;
		}

		public static bool WorldMap
		{
			set => DebugModes.WorldMap = value;
		}

		public static void DebugeMode()
		{
			NaturalResources = true;
			Construction = true;
			MetaRuntimeTools.UnlockEverything(false);
		}

		public static bool IOException { set => DebugModes.IOException = value; }

		public static bool TwitchChatProblems { set => DebugModes.TwitchChatProblems = value; }
	}
}
