/*
 * Adds a resolve effect to the resolve service's global list while applied and removes it on
 * removal. Amount, colour, icon and duration all come from that effect, and the description
 * appends a generated line with the signed resolve and, for timed effects, a time value.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Global Resolve Effect")]
	public class GlobalResolveEffectEffectModel : EffectModel {
		/// <summary>
		/// Must be set: most members read its fields directly, and only GetDefaultIcon guards
		/// against null.
		/// </summary>
		public ResolveEffectModel effect;

		public override bool IsPerk => true;

		protected override string FormatedDescription => GetFormatedDescription();
		protected override bool DescriptionVisable => !formatDescription;

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.ResolveService.AddGlobalEffect(effect);
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.ResolveService.RemoveGlobalEffect(effect);
		}

		public override string GetAmountText() => effect.resolve.ToString();
		public override int GetIntAmount() => effect.resolve;

		protected override Sprite GetDefaultIcon() => effect?.icon;

		/// <summary>
		/// A resolve of 0 falls on the negative colour.
		/// </summary>
		protected override Color GetTypeColor() => effect.resolve <= 0f
			? Settings.RewardColorNegativeResolveEffect
			: Settings.RewardColorPositiveResolveEffect;

		/// <summary>
		/// Returns 0 when the effect has no duration, otherwise its duration.
		/// </summary>
		protected override float GetDuration() => effect.HasDuration ? effect.duration : 0;

		private string GetFormatedDescription()
			=> effect.description.Text + " " + GetDetailDescription();

		/// <summary>
		/// Uses the untimed key when duration is 0 or less; for example resolve 3 with duration 0
		/// passes "+3", and resolve -2 with duration 120 passes "-2" and the time value 2.
		/// </summary>
		private string GetDetailDescription() {
			if(effect.duration <= 0f) {
				return GetText("Reward_Generic_GlobalResolveEffect_Description", effect.resolve.ToString("+0;-0;"));
			}
			return GetText(GetTimeTextKey(), effect.resolve.ToString("+0;-0;"),GetTimeToDesc());
		}

		/// <summary>
		/// The switch has only a discard arm, so every duration maps to the same timed key.
		/// </summary>
		private string GetTimeTextKey() => effect.duration switch {
			_ => "Reward_Generic_GlobalResolveEffect_Timed_Description"
		};

		/// <summary>
		/// Below 60 the duration itself is rounded; from 60 up it is divided by 60 first, so 45
		/// gives 45 and 180 gives 3, and the caller receives no sign of which scale was used.
		/// </summary>
		private int GetTimeToDesc() {
			if (effect.duration < 60) {
				return Mathf.RoundToInt(effect.duration);
			}
			return Mathf.RoundToInt(effect.duration / 60);
		}

		public override bool HasImpactOn(BuildingModel building) => false;



	}
}
