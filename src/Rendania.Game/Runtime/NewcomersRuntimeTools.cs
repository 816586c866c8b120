using Rendania.Services;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class NewcomersRuntimeTools : Serviceable
	{
		public static void ForceTraderArrival()
		{
			NewcomersService.DebugNewcomersArrival();
		}
	}
}
