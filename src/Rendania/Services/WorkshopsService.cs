/*
 * Holds per-good global workshop limits in the run's state, with a copy in meta state that carries
 * between games. On loading, meta entries for goods missing from settings are dropped, then in a
 * game that was not loaded with AutoLoadLimits on, the meta limits are copied into the run.
 * SaveLimits copies run to meta and LoadLimits copies meta to run, and neither removes keys
 * missing from its source. StateService is a declared dependency.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model.State;

namespace Rendania.Services {
	public class WorkshopsService : GameService, IWorkshopsService {
		private Dictionary<string, int> Limits => Serviceable.StateService.Buildings.workshopsGlobalLimits;
		private Dictionary<string, int> MetaLimits => Serviceable.MetaStateService.Gameplay.workshopsGlobalLimits;

		protected override IService[] GetDependencies() => new IService[] {
			Serviceable.StateService
		};

		protected override UniTask OnLoading() {
			ValidateSavedLimits();
			TryToAutoLoadLimits();
			return base.OnLoading();
		}


		/// <summary>
		/// Replaces the meta dictionary with a filtered new one rather than editing it in place.
		/// </summary>
		private void ValidateSavedLimits() {
			Serviceable.MetaStateService.Gameplay.workshopsGlobalLimits = MetaLimits
				.Where(ml => Serviceable.Settings.ContainsGood(ml.Key))
				.ToDictionary(pair => pair.Key, pair => pair.Value);
		}

		private void TryToAutoLoadLimits() {
			if( Serviceable.WasLoaded )
				return;

			if( !Serviceable.ClientPrefsService.AutoLoadLimits.Value )
				return;

			LoadLimits();
		}

		public int GetGlobalLimitFor(WorkshopRecipeModel model) => GetGlobalLimitFor(model.GetProducedGood());


		/// <summary>
		/// A good with no stored limit reports 0.
		/// </summary>
		public int GetGlobalLimitFor(string goodName) {
			if( !Limits.ContainsKey(goodName) )
				return 0;

			return Limits[goodName];
		}


		public void SetGlobalLimitFor(string goodModel, int limit) {
			Limits[goodModel] = limit;
		}

		public void SaveLimits() {
			foreach( KeyValuePair<string, int> pair in Limits )
				MetaLimits[pair.Key] = pair.Value;
		}

		public void LoadLimits() {
			foreach( KeyValuePair<string, int> pair in MetaLimits )
				SetGlobalLimitFor(pair.Key, pair.Value);
		}
	}
}
