/*
 * Platform service backed by Steamworks. Loading adds a SteamManager on a new GameObject and waits
 * one frame. If Steam initialized, it registers callbacks for stored achievements and overlay
 * activation, then calls SteamAPI.RunCallbacks on a one-step interval tied to the controller
 * token. Achievements are set locally and then stored by a save loop that retries StoreStats each
 * frame, with a flag making a new save wait for a running one. Overlay activation resets all input
 * devices through the input service.
 */
using Cysharp.Threading.Tasks;
using Steamworks;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
	public class SteamService : Service, IPlatformService
	{
		private bool saving;

		private CGameID gameID;
		private Callback<UserAchievementStored_t> achivCallback;
		private Callback<GameOverlayActivated_t> overlayCallback;

		public bool IsReady { get; private set; }

		protected override async UniTask OnLoading()
		{
			await Init();

			Serviceable
				.RXService
				.Interval(1, true)
				.Subscribe(_ => SlowUpdate())
				.AddTo(Serviceable.Controller.GetToken());
		}

		private async UniTask Init()
		{
			try
			{
				new GameObject("Steam Manager").AddComponent<SteamManager>();
				// The yield gives the new SteamManager one frame before Initialized is read.
				await UniTask.Yield();

				if (SteamManager.Initialized)
				{
					Debug.Log($"[Steam] {SteamFriends.GetPersonaName()}");
				}
				SetUp();
				// Set whenever setup throws nothing, including when SetUp returned early because
				// Steam did not initialize.
				IsReady = true;
			}
			catch (System.Exception ex)
			{
				Log.Exception(ex);
			}
		}

		private void SlowUpdate()
		{
			// do not remove, important
			SteamAPI.RunCallbacks();
		}

		private void SetUp()
		{
			if (!SteamManager.Initialized)
			{
				return;
			}

			Debug.Log($"[Steam] Prepare callbacks...");
			gameID = new CGameID(SteamUtils.GetAppID());
			achivCallback = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
			overlayCallback = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
			Debug.Log($"[Steam] Callbacks ready {achivCallback} {overlayCallback}!");
		}

		public void UnlockAchievements(List<string> achievementIds)
		{
			try
			{
				if (!IsReady)
				{
					Debug.LogWarning("[Steam] Unlocking achivs failed. Steam not ready.");
					return;
				}

				foreach (var each in achievementIds)
				{
					SteamUserStats.SetAchievement(each);
				}

				Save().Forget();
			}
			catch (System.Exception ex)
			{
				Log.Exception(ex);
			}
		}

		private async UniTask Save()
		{
			if (saving)
			{
				// Waits for a running save so that two store loops do not run at once.
				await UniTask.WaitUntil(() => !saving);
			}

			saving = true;
			// Retried once per frame until StoreStats returns true.
			while (!SteamUserStats.StoreStats())
			{
				await UniTask.Yield();
			}
			saving = false;
		}

		private void OnAchievementStored(UserAchievementStored_t pCallback)
		{
			// Callbacks for other game ids are ignored.
			if ((ulong)this.gameID != pCallback.m_nGameID)
			{
				return;
			}

			// A max progress of 0 marks a full unlock. Otherwise the callback is a progress
			// update, logged as, for example, 3/10.
			if (pCallback.m_nMaxProgress == 0)
			{
				Log.Info("[ACH] " + pCallback.m_rgchAchievementName + " unlocked!");
			}
			else
			{
				Log.Info($"[ACH] {pCallback.m_rgchAchievementName} progressed ({pCallback.m_nCurProgress}/{pCallback.m_nMaxProgress})");
			}
		}

		private void OnGameOverlayActivated(GameOverlayActivated_t callback)
		{
			try
			{
				Log.Info($"[Steam] Overlay activation: {callback.m_bActive}");
				Serviceable.InputService.ResetInputDevices();
			}
			catch (System.Exception ex)
			{
				Log.Exception(ex);
			}
		}

		public void Wishlist()
		{
			// The configured app id is cast to uint to build the AppId_t.
			SteamFriends.ActivateGameOverlayToStore(new AppId_t((uint)Serviceable.Settings.platformsConfig.SteamWishlistAppId), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
		}

		public override void OnDestroy()
		{
			achivCallback = null;
			overlayCallback = null;
		}
	}
}
