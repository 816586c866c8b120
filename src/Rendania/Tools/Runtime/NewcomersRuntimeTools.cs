/*
 * Console command that makes the newcomers arrive now through the newcomers service's debug
 * arrival call.
 */
using Rendania.Services;
using QFSW.QC;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class NewcomersRuntimeTools : Serviceable
	{
		[Command("newcomers.force-arrival", "Makes the newcomers arrive now.")]
		public static void ForceTraderArrival()
		{
			NewcomersService.DebugNewcomersArrival();
		}
	}
}
