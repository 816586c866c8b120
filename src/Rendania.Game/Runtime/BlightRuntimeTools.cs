using Rendania.Services;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
	public class BlightRuntimeTools : Serviceable
	{
		public static void AddBlight(int amount)
		{
			BlightService.AddCysts(BuildingsService.GetMainHearth(), amount);
		}
	}
}
