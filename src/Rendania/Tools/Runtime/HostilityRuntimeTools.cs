/*
 * Console command that adds the given amount as effect hostility through the hostility service,
 * without any check.
 */
using Rendania.Services;
using QFSW.QC;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class HostilityRuntimeTools : Serviceable
	{
		[Command("hostility.add", "Adds the given amount of hostility.")]
		public static void AddHostility(int amount)
		{
			HostilityService.AddEffectHostility(amount);
		}
	}
}
