/*
 * Drives a Corsair game SDK client. During loading, and only when the plugin setting enables it,
 * the service gets the client, performs the protocol handshake, requests control and sets the
 * game, and only then marks itself ready. The public calls pass state and event keys to the client
 * only while ready and skip keys that IsNone rejects. A failure during setup leaves the service
 * not ready. A failure while passing a key logs the error and clears the flag, so every later call
 * does nothing.
 */
using System;
using Corsair.GameSDK;
using Cysharp.Threading.Tasks;

namespace Rendania.Services
{
	public class CorsairService : Service, ICorsairService
	{
		/// <summary>
		/// Set only after all setup steps succeed. It is cleared by any client exception in
		/// SetState, SetEvent or ClearState.
		/// </summary>
		private bool ready;
		private CgSdkClient client;

		protected override UniTask OnLoading()
		{
			Init();

			return base.OnLoading();
		}

		//	--- Init

		private void Init()
		{
			if (!ShouldBeActive())
			{
				return;
			}

			InitPlugin();
		}

		private void InitPlugin()
		{
			try
			{
				if (ready)
				{
					return;
				}

				// Each later step uses the client stored here, and an exception at any step skips
				// setting ready.
				CreateClient();
				PerformHandshake();
				SetGame();
				ready = true;
				Log.Info("[COR] Init sucess");
			}
			catch (Exception ex)
			{
				Log.Warning($"[COR] Init failed: {ex}");
			}
		}

		private bool ShouldBeActive()
		{
			return Serviceable.Settings.pluginsConfig.corsairActive;
		}

		private void CreateClient()
		{
			client = CgSdkClient.GetInstance();
		}

		private void PerformHandshake()
		{
			client.PerformProtocolHandshake();
		}

		private void SetGame()
		{
			client.RequestControl();
			client.SetGame("AgainstTheStorm");
		}

		//	--- API

		public void SetState(string[] keys)
		{
			// Each key goes through the single-key overload, so the ready and IsNone checks apply
			// per key.
			foreach (var key in keys)
			{
				SetState(key);
			}
		}

		public void SetState(string key)
		{
			if (!ready)
			{
				return;
			}

			if (key.IsNone())
			{
				return;
			}

			try
			{
				client.SetState(key);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				ready = false;
			}
		}

		public void SetEvent(string key)
		{
			if (!ready)
			{
				return;
			}

			if (key.IsNone())
			{
				return;
			}

			try
			{
				client.SetEvent(key);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				ready = false;
			}
		}

		public void ClearState(string[] keys)
		{
			foreach (var key in keys)
			{
				ClearState(key);
			}
		}

		public void ClearState(string key)
		{
			if (!ready)
			{
				return;
			}

			if (key.IsNone())
			{
				return;
			}

			try
			{
				client.ClearState(key);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
				ready = false;
			}
		}
	}
}
