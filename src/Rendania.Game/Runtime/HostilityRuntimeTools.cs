using Rendania.Services;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class HostilityRuntimeTools : Serviceable
	{
		public static void AddHostility(int amount)
		{
			HostilityService.AddEffectHostility(amount);
		}
	}
}
