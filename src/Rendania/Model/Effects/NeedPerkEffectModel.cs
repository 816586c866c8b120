/*
 * Perk that attaches a villager perk to a need through the needs service. It adds the pair by need
 * and perk names on apply and removes the same pair on removal. The description fills {0} with the
 * need's display name, {1} with the perk's display name and {2} with the perk's description.
 */
using UnityEngine;
using Rendania.Controller;
using Rendania.Buildings;
using Rendania.Characters.Villagers;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/Need Perk" )]
public class NeedPerkEffectModel : EffectModel
{
	public NeedModel need;
	public VillagerPerkModel perk;

	public override bool IsPerk => true;
	protected override string FormatedDescription => TryFormat( description.Text, need.DisplayName, perk.displayName, perk.Description );
	protected override string GetDescriptionInfo => "{0} - need name, {1} - perk name, {2} - perk description";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.NeedsService.AddPerk( need.Name, perk.Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.NeedsService.RemovePerk( need.Name, perk.Name );
	}

	public override string GetAmountText() => null;
	/// <summary>
	/// Falls back to null when no perk is assigned.
	/// </summary>
	protected override Sprite GetDefaultIcon() => perk?.Icon;
	protected override Color GetTypeColor() => Settings.RewardColorNeedPerk;
	public override bool HasImpactOn( BuildingModel building ) => false;

}





}
