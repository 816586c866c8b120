/*
 * Presentation data for a need: icon, descriptions and the goods that satisfy it. The amount
 * available is the total of those goods in storage.
 */
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Needs
{
  [CreateAssetMenu(menuName = "Rendania/Need Presentation")]
  public class NeedPresentationModel : SO
  {
    public Sprite icon;
    public LocaText description;
    public LocaText orderDescription;
    [Tooltip("Goods that satisfy the need, if it is satisfied by goods")]
    public GoodModel[] goods = new GoodModel[0];

    public bool IsGoodBased => goods.Length > 0;

    public Sprite GetIcon() => icon;

    public string GetDescription(ResolveEffectModel effect) => TryFormat(description.Text, effect.resolve);

    /// <summary>
    /// Adds up the stored amount of each listed good. With no goods listed, the sum is 0.
    /// </summary>
    public int GetAmount() => goods.Sum(g => StorageService.GetAmount(g.Name));

    public int GetAmountFor(RaceModel race)
    {
      var need = race.needs.FirstOrDefault(n => n.presentation == this);
      // Returns 0 when the race has no need using this presentation, or when the needs service
      // does not permit that need. Otherwise it returns the full stored total, which is the same
      // for every race.
      return need != null && NeedsService.IsPermited(race, need) ? GetAmount() : 0;
    }
  }
}
