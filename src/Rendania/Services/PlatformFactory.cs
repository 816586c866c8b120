/*
 * Chooses the platform service: DummyPlatformService in the editor or when the build disables the
 * platform, and SteamService otherwise.
 */
using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.Services
{
	public static class PlatformFactory
	{
		public static IPlatformService Create(BuildData build)
		{
			if (Application.isEditor || !build.isPlatformEnabled)
			{
				return new DummyPlatformService();
			}

			return new SteamService();
		}
	}
}
