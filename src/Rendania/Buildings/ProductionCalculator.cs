/*
 * Computes a building's output as a base good plus a flat bonus for that good's name, multiplied
 * by a factor built from building, extra-production and recipe-tag percentage bonuses, and then
 * clamped. A second path decides each cycle whether a villager produces nothing, once or several
 * times, by summing extra-production chances that may exceed 1. Bonuses come from the shared
 * effects state, the meta perks, the villager's perks and the building's upgrade state, and a
 * missing dictionary key counts as zero.
 */
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.Services;

namespace Rendania.Buildings
{
  public class ProductionCalculator : Serviceable
  {

    private EffectsState Effects => StateService.Effects;

    /// <summary>
    /// With base amount 3, a raw bonus of 1 and a factor of 1.5, the amount goes 3 to 4 to 6 before
    /// clamping.
    /// </summary>
    public Good GetResult( Building building, Good baseProduction, RecipeModel recipe, bool isExtra )
    {
      int rawBonus = GetRawProductionBonusFor( baseProduction.name );
      Good result = baseProduction + rawBonus;
      // The flat bonus is added before the factor is applied, so the factor scales it too.
      result *= GetProductionFactor( building, recipe, isExtra );

      return result.Clamp();
    }

    /// <summary>
    /// Without a recipe and with isExtra false, neither recipe-tag bonuses nor the per-building
    /// extra bonus apply.
    /// </summary>
    public Good GetResult( Building building, Good baseProduction )
    {
      int rawBonus = GetRawProductionBonusFor( baseProduction.name );
      Good result = baseProduction + rawBonus;
      result *= GetProductionFactor( building, null, false );

      return result.Clamp();
    }

    /// <summary>
    /// The no-production roll comes first, and if it hits, the extra chances are never rolled. An
    /// extra chance of 1.3 gives a multiplier of 2, plus a 30% roll for 3.
    /// </summary>
    public int GetProductionMultiplier( Building building, Villager villager, float extraChance )
    {
      if ( RNG.Roll( GetNoProductionChance( villager ) ) ) return 0;

      float extra = GetExtraProductionChance( building, villager, extraChance );
      int multiplier = 1 + ( int )extra;
      // extra % 1 is the fractional part left after the whole extra productions counted above.
      if ( RNG.Roll( extra % 1 ) ) multiplier++;

      return multiplier;
    }

    private float GetNoProductionChance( Villager villager )
    {
      // Without a villager there are no perks, so the chance is 0.
      if ( villager == null ) return 0;

      return villager.state.perks.chanceForNoProduction;
    }

    private float GetExtraProductionChance( Building building, Villager villager, float extraChance )
    {
      return extraChance
        + GetGlobalExtraProductionChance()
        + GetVillagerExtraProductionChance( villager )
        + GetBuildingExtraProductionChance( building );
    }

    private float GetVillagerExtraProductionChance( Villager villager )
    {
      float result = 0;
      if ( villager == null ) return result;

      result += villager.state.perks.chanceForExtraProduction;

      // A profession-specific chance is added only when the perks hold an entry for the villager's
      // current profession.
      if ( villager.state.perks.professionsExtraProductionChances.ContainsKey( villager.Profession )
            )
      {
        result += villager.state.perks.professionsExtraProductionChances[ villager.Profession ];
      }

      return result;
    }

    private float GetBuildingExtraProductionChance( Building building )
    {
      // Buildings without an upgradable state add nothing.
      if ( building.UpgradableState == null )
        return 0;

      return building.UpgradableState.chanceForExtraProductionBonus;
    }

    private float GetGlobalExtraProductionChance()
    {
      return Effects.globalExtraProductionChanceBonus
        + MetaStateService.Perks.globalExtraProductionChanceBonus;
    }

    private int GetRawProductionBonusFor( string goodName )
    {
      if ( !Effects.rawGoodsProductionBonus.ContainsKey( goodName ) ) return 0;

      return Effects.rawGoodsProductionBonus[ goodName ];
    }

    /// <summary>
    /// The percentage bonuses are summed rather than compounded, so two +25% bonuses give a factor
    /// of 1.5 and not 1.5625.
    /// </summary>
    private float GetProductionFactor( Building building, RecipeModel recipe, bool isExtra )
    {
      return 1f
        + GetBuildingProductionBonus( building.Name )
        + GetBuildingExtraProductionBonus( building, isExtra )
        + GetRecipeProductionBonus( recipe );
    }

    /// <summary>
    /// Each tag on the recipe adds its own bonus, and tags without an entry add 0.
    /// </summary>
    private float GetRecipeProductionBonus( RecipeModel recipe )
    {
      if ( recipe == null ) return 0;

      float result = 0;
      foreach ( var tag in recipe.tags )
      {
        result += GetRecipeTagProductionBonus( tag.Name );
      }

      return result;
    }

    private float GetRecipeTagProductionBonus( string tag )
    {
      if ( !Effects.recipesTagsPercentageProductionBonus.ContainsKey( tag ) )
        return 0;

      return Effects.recipesTagsPercentageProductionBonus[ tag ];
    }

    public float GetBuildingProductionBonus( string building )
    {
      if ( !Effects.buildingPercentageProductionBonus.ContainsKey( building ) )
        return 0f;

      return Effects.buildingPercentageProductionBonus[ building ];
    }

    public float GetBuildingExtraProductionBonus( Building building, bool isExtra )
    {
      // The per-building extra bonus counts only for extra production.
      if ( !isExtra )
        return 0f;

      if ( !Effects.buildingPercentageExtraProductionBonus.ContainsKey( building.Name ) )
        return 0f;

      return Effects.buildingPercentageExtraProductionBonus[ building.Name ];
    }

  }
}
