/*
 * Grants an extra glade through the effects service on apply, keyed by this asset's Name, with the
 * remaining behaviour inherited from BaseSimpleEffectModel.
 */
using Rendania.Buildings;
using Rendania.Controller.Generator;
using Rendania.Services;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Extra Glade")]
	public class ExtraGladeEffectModel : BaseSimpleEffectModel {
		public GladeLevel glade;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.EffectsService.GrantExtraGlade(Name);
		}
	}
}
