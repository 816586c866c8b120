/*
 * Records the effect by name in the saved effects state while it is applied: applying adds the
 * name to saveVillagersForGoodsEffects and removing takes it out again, whatever the context. The
 * description gets the price good's name with its icon as {0} and its amount as {1}. The amount
 * text and integer amount are that price amount, and the icon is the good's icon.
 */
using UnityEngine;
using Rendania.Buildings;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/Save Villager For Goods")]
public class SaveVillagerForGoodsEffectModel : EffectModel
{
	public GoodRef price;

	public override bool IsPerk => true;

	protected override string FormatedDescription => TryFormat( description.Text, price.GetNameWithIcon(), price.amount );
	protected override string GetDescriptionInfo => "{0} - good name, {1} - amount";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.saveVillagersForGoodsEffects.Add( Name );
	}

	protected override void OnRemove( EffectContextType contextType, int contextId )
	{
		SO.StateService.Effects.saveVillagersForGoodsEffects.Remove( Name );
	}

	public override string GetAmountText() => price.amount.ToString();
	public override int GetIntAmount() => price.amount;
	protected override Sprite GetDefaultIcon() => price.Icon;
	protected override Color GetTypeColor() => Settings.RewardColorVillagers;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
