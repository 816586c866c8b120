/*
 * Singleton that builds the world map services, then shows the loading screen while it waits for
 * the meta services and loads the world ones, and tears the services down on destroy. A second
 * instance destroys its own game object in Awake and skips set-up.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;
using Rendania.Services.World;
using Rendania.View.Cameras;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Controller {
	public class WorldController : MB, IWorldController {

		public static IWorldController Instance { get; private set; }

		public IWorldServices WorldServices { get; private set; }

		public Camera MainCamera => mainCamera;

		public WorldCameraController CameraController => cameraController;

		[SerializeField] private Camera mainCamera;
		[SerializeField] private WorldCameraController cameraController;


		#region SETUP

		public void Awake() {
			if (!EnforceSingleton()) {
				return;
			}
			InitServices().Forget();
		}

		private bool EnforceSingleton() {
			if (Instance != null && !Instance.Equals(this)) {
				Destroy(gameObject);
				return false;
			}
			Instance = this;
			return true;
		}

		private async UniTask InitServices() {
			WorldServices = new WorldServices();
			WorldServices.CreateServices();

			Controller.ShowLoadingScreen(this);
			await WaitForMetaController();
			await WorldServices.Load();

			Controller.HideLoadingScreen(this);
			Log.Info("World map loading completed");
		}

		private void OnDestroy() {
			// Only the live instance cleans up; hiding the loading screen here covers a destroy
			// that happens during loading.
			if (!Instance.Equals(this)) {
				return;
			}
			Instance = null;
			Controller.HideLoadingScreen(this);
			WorldServices.Destroy();
		}

		private async UniTask WaitForMetaController() {
			// The destroy token cancels this wait, so the rest of InitServices does not run on a
			// destroyed controller.
			await UniTask.WaitUntil(() => MetaController.MetaServices.Loaded, cancellationToken: GetDestroyToken());
		}

		#endregion
	}
}
