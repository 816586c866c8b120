/*
 * Adds amount to the shared bonus cyst burning time while applied and subtracts it on removal; it
 * is offered only while blight is active.
 */
using Rendania.Buildings;
using Rendania.Services;
using MyBox;
using UnityEngine;

namespace Rendania.Model.Effects {
	[CreateAssetMenu(menuName = "Rendania/Effects/Cysts Bonus Burning Time")]
	public class CystsBonusBurningTimeEffectModel : EffectModel {
		public float amount;
		public override bool IsPerk => true;

		protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());
		protected override string GetDescriptionInfo => "{0} - amount";

		protected override void OnApply(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.bonusCystBurningTime += amount;
		}

		protected override void OnRemove(EffectContextType contextType, int contextId) {
			SO.StateService.Effects.bonusCystBurningTime -= amount;
		}

		/// <summary>
		/// Display text keeps default float formatting while raw text uses "0;0;", so 2.25 shows as
		/// "2.25" and raw as "2", a negative amount loses its minus sign in raw text, and zero
		/// becomes an empty raw string.
		/// </summary>
		public override string GetAmountText() => string.Format("{0}", amount);
		public override string GetRawAmountText() => amount.ToString("0;0;");
		public override float GetFloatAmount() => amount;

		protected override Sprite GetDefaultIcon() => overrideIcon;

		protected override Color GetTypeColor() => GetAmountColor(amount, true);

		/// <summary>
		/// Drawable only while the conditions service reports blight as active.
		/// </summary>
		protected override bool Fits() => base.Fits() && SO.ConditionsService.IsBlightActive();

		public override bool HasImpactOn(BuildingModel building) => false;
	}
}
