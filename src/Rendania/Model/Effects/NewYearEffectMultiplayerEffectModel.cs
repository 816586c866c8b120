/*
 * Perk that adds its integer amount to newYearEffectMultiplayer in the shared effects state on
 * apply and subtracts it on removal, so stacked instances sum.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/New Year Effect Multiplayer")]
public class NewYearEffectMultiplayerEffectModel : EffectModel
{
	public int amount;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, GetAmountText() );
	protected override string GetDescriptionInfo => "{0} - amount as %";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.newYearEffectMultiplayer += amount;
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.newYearEffectMultiplayer -= amount;
	}

	/// <summary>
	/// The text multiplies the stored integer by 100 before adding the percentage sign: amount 1
	/// gives "100" followed by the sign. The description reuses this text.
	/// </summary>
	public override string GetAmountText() => $"{amount * 100}{GetPercentageSign()}";
	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorNewYearEffectMultiplayer;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
