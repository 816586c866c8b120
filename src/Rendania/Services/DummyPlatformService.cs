/*
 * Platform service with no platform behind it: it always reports ready, only logs how many
 * achievements it would unlock, and opens the configured Epic wishlist URL.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
	public class DummyPlatformService : Service, IPlatformService
	{
		public bool IsReady => true;

		public void UnlockAchievements(List<string> achievementIds)
		{
			Log.Info($"[ACH] Would unlock {achievementIds.Count} achievments");
		}

		public void Wishlist()
		{
			Application.OpenURL(Serviceable.Settings.platformsConfig.EpicWishlistURL);
		}
	}
}
