/*
 * Once meta services have loaded, adds the real, unscaled frame time each frame to both the total
 * and the current-session play time.
 */
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Controller.Meta {

	public class MetaTimeController : MB {

		private MetaStats MetaStats => MetaStateService.Stats;

		void Update() {
			if (MetaController == null || !MetaController.MetaServices.Loaded) {
				return;
			}
			MetaStats.timeSpentInGame += Time.unscaledDeltaTime;
			MetaStats.timeSpentInCurrentSession += Time.unscaledDeltaTime;
		}
	}
}
