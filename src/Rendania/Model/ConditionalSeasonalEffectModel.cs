/*
 * Acts only in the villager context. Applying gives the chosen villager perk to that villager and
 * adds the perk's name to the villager's weather perks, and removing undoes both. Any other
 * context is ignored. The seasonal fields serve ISeasonalEffectModel, which reports it as the
 * conditional type, and its default icon is the perk's icon.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.Effects;
using UnityEngine;

namespace Rendania.Model
{
  // A seasonal effect that gives its perk to the villagers meeting its condition.
  [CreateAssetMenu(menuName = "Rendania/Seasons/Conditional Seasonal Effect")]
  public class ConditionalSeasonalEffectModel : EffectModel, ISeasonalEffectModel
  {
    [Header("Seasonal")]
    public int difficultyCost;
    public LabelModel costLabel;
    public int hostilityLevel;
    public Season season;
    public bool isInCustomMode = true;
    public VillagerPerkModel villagerEffect;

    public SeasonEffectType Type => SeasonEffectType.Conditional;
    public bool IsPositive => isPositive;
    public int HostilityLevel => hostilityLevel;
    public Season Season => season;
    public Sprite Icon => GetIcon();

    /// <summary>
    /// Not a perk itself and shows no amount; the perk it hands out is villagerEffect.
    /// </summary>
    public override bool IsPerk => false;
    public override string GetAmountText() => null;
    protected override Sprite GetDefaultIcon() => villagerEffect.Icon;
    protected override Color GetTypeColor() => GetDefaultColor();
    public override bool HasImpactOn(BuildingModel building) => false;

    protected override void OnApply(EffectContextType contextType, int contextId)
    {
      // The guard keeps a context id that is not a villager's from reaching GetVillager.
      if (!IsSupportedContext(contextType, EffectContextType.Villager))
        return;

      var villager = VillagersService.GetVillager(contextId);
      villagerEffect.Apply(villager);
      villager.state.perks.weatherPerks.Add(villagerEffect.Name);
    }

    protected override void OnRemove(EffectContextType contextType, int contextId)
    {
      if (!IsSupportedContext(contextType, EffectContextType.Villager))
        return;

      var villager = VillagersService.GetVillager(contextId);
      villagerEffect.Remove(villager);
      villager.state.perks.weatherPerks.Remove(villagerEffect.Name);
    }
  }
}
