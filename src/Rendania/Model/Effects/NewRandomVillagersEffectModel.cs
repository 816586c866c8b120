/*
 * One-way effect that spawns amount new villagers. Each villager's race comes from its own call to
 * the races service's GetRandom. Only OnApply is overridden, so this class does not take the
 * villagers away again.
 */
using UnityEngine;
using Rendania.Characters.Villagers;
using Rendania.Buildings;
using Rendania.Services.World;

namespace Rendania.Model.Effects
{

[CreateAssetMenu( menuName = "Rendania/Effects/New Random Villagers" )]
public class NewRandomVillagersEffectModel : EffectModel
{
	/// <summary>
	/// The inspector slider limits amount to 1..10.
	/// </summary>
	[Range( 1, 10 )]
	public int amount = 4;

	public override bool IsPerk => false;

	protected override string FormatedDescription => TryFormat( description.Text, amount );
	protected override string GetDescriptionInfo => "{0} - amount";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		for( int i = 0; i < amount; i++ )
		{
			// GetRandom is called once per villager, not once per effect; with the default amount
			// of 4 it is called 4 times.
			SO.VillagersService.SpawnNewVillager( SO.RacesService.GetRandom() );
		}
	}

	public override string GetAmountText() => amount.ToString();
	public override int GetIntAmount() => amount;

	protected override Sprite GetDefaultIcon() => overrideIcon;
	protected override Color GetTypeColor() => Settings.RewardColorVillagers;
	public override bool HasImpactOn( BuildingModel building ) => false;
}

}
