/*
 * Asset for a resolve modifier: a signed resolve amount, its display data, its stacking flags, an
 * optional duration and a type that decides whether it is local.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Resolve Effect")]
  public class ResolveEffectModel : SO, IPreviewableModel
  {
    public Sprite icon;
    public LocaText displayName;
    public LocaText description;
    public LabelModel label;
    public int resolve;
    public bool stacks;
    public bool removedByStack;
    public bool displayAsInfinite;
    public float duration;
    public ResolveEffectType type;

    Sprite IPreviewableModel.Icon => icon;

    /// <summary>
    /// Only a positive duration counts; 0 or a negative value means no duration.
    /// </summary>
    public bool HasDuration => duration > 0;

    /// <summary>
    /// Every type other than Global and Race is treated as local.
    /// </summary>
    public bool IsLocal()
    {
      return type != ResolveEffectType.Global && type != ResolveEffectType.Race;
    }

    private string NewName
    {
      get => Name;
      set => Rename(value);
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
