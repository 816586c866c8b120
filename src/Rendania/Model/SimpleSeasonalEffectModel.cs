/*
 * Asset implementing ISeasonalEffectModel by wrapping one EffectModel: positivity, name,
 * description and icon come from that effect. Type is fixed to SimplePerk, and Apply and Revert
 * pass the effect the same context None and value 0.
 */
using System;
using Rendania.Model.Effects;
using UnityEngine;

namespace Rendania.Model
{
  [Serializable]
  public class SimpleSeasonalEffectModel : SO, ISeasonalEffectModel
  {
    public int difficultyCost;
    public LabelModel costLabel;
    public int hostilityLevel;
    public Season season;
    public bool stacksWithHostility;
    public bool stacksWithYear;
    public bool removeAfterYear;

    public bool isInCustomMode = true;

    public EffectModel effect;

    public SeasonEffectType Type => SeasonEffectType.SimplePerk;
    public bool IsPositive => effect.isPositive;
    public int HostilityLevel => hostilityLevel;
    public string DisplayName => effect.DisplayName;
    public string Description => effect.Description;
    public Season Season => season;
    /// <summary>
    /// Icon alone tolerates a null effect and returns null; IsPositive, DisplayName and Description
    /// dereference it directly.
    /// </summary>
    public Sprite Icon => effect?.GetIcon();

    public void Apply()
    {
      effect.Apply(EffectContextType.None, 0);
    }

    /// <summary>
    /// Uses the same context and value as Apply, so removal targets the same application.
    /// </summary>
    public void Revert()
    {
      effect.Remove(EffectContextType.None, 0);
    }
  }
}
