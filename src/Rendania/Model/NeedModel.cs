/*
 * Asset describing one need a race can have, tied to a category, a presentation and the resolve
 * effect it grants. Its display name and description are taken from that effect, with the
 * presentation formatting the description. The consumption-control fields hold optional penalties
 * for prohibiting it.
 */
using Rendania.Model.Needs;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Need")]
  public class NeedModel : SO, IPreviewableModel
  {
    public int order;
    public NeedPresentationModel presentation;
    public NeedCategoryModel category;
    public ResolveEffectModel effect;
    public bool isVisible = true;
    [Header("Consumption Control")]
    public bool canBeProhibited;
    public bool requiresInstitution;
    [AllowedNull] public GoodModel referenceGood;
    [AllowedNull] public ResolveEffectModel equalProhibitionPenalty;
    [AllowedNull] public ResolveEffectModel unfairProhibitionPenalty;

    /// <summary>
    /// The need shows the name of its resolve effect, so renaming the effect's text renames the
    /// need on screen.
    /// </summary>
    public string DisplayName => effect.displayName.Text;

    public string Description => presentation.GetDescription(effect);

    public LocaText OrderDescription => presentation.orderDescription;

    Sprite IPreviewableModel.Icon => GetIcon();

    /// <summary>
    /// Reading returns the asset Name; assigning passes the value to Rename.
    /// </summary>
    private string NewName
    {
      get => Name;
      set => Rename(value);
    }

    private Sprite GetIcon()
    {
      // A missing presentation yields a null icon instead of throwing.
      return presentation?.GetIcon() ?? null;
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
