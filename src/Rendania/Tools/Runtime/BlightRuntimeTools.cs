/*
 * Console command that adds a chosen number of blight cysts at the main hearth building, passing
 * the amount on without checking it.
 */
using Rendania.Services;
using QFSW.QC;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class BlightRuntimeTools : Serviceable
	{
		[Command("blight.add", "Adds the given number of blight cysts at the main hearth.")]
		public static void AddBlight(int amount)
		{
			BlightService.AddCysts(BuildingsService.GetMainHearth(), amount);
		}
	}
}
