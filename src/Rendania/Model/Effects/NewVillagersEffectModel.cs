/*
 * One-way effect that spawns amount villagers of one chosen race, calling the villagers service
 * once for each villager. While a game is active it also reports itself as locked if that race is
 * not present in the races service.
 */
using UnityEngine;
using Rendania.Characters.Villagers;
using Rendania.Buildings;
using Rendania.Services.World;

namespace Rendania.Model.Effects
{

[CreateAssetMenu(menuName = "Rendania/Effects/New Villagers")]
public class NewVillagersEffectModel : EffectModel
{
	public RaceModel race;

	[Range( 1, 10 )]
	public int amount = 4;

	public override bool IsPerk => false;

	/// <summary>
	/// Plural race name when amount is above 1: amount 1 uses the display name and 2 uses the
	/// plural name.
	/// </summary>
	protected override string FormatedDescription => TryFormat( description.Text, amount > 1 ? race.pluralName.Text : race.displayName.Text, amount );
	protected override string GetDescriptionInfo => "{0} - race name, {1} - amount";

	protected override void OnApply( EffectContextType contextType, int contextId )
	{
		for( int i = 0; i < amount; i++ )
		{
			SO.VillagersService.SpawnNewVillager( race );
		}
	}

	public override string GetAmountText() => amount.ToString();
	public override int GetIntAmount() => amount;
	protected override Sprite GetDefaultIcon() => race?.icon;
	protected override Color GetTypeColor() => Settings.RewardColorVillagers;
	public override bool HasImpactOn( BuildingModel building ) => false;

	public override bool IsUnlocked()
	{
		if( !base.IsUnlocked() )
		{
			return false;
		}

		// Outside an active game the effect stays unlocked whatever the race; inside one, HasRace
		// decides.
		return !IsGameActive || SO.RacesService.HasRace( race );
	}
}

}
