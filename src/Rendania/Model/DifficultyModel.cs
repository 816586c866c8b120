/*
 * Asset describing one difficulty: its name and listing, whether it is an ascension level and its
 * modifiers, how many seasonal effects of each sign it gets with their cost range and budget, the
 * blight rates, and the reward and score multipliers. Name and description are read through their
 * localized texts.
 */
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Difficulty/Difficulty")]
  public class DifficultyModel : SO
  {
    [Header("Presentation")]
    public LocaText displayName;
    public LocaText description;
    public int index;
    public bool canBePicked = true;

    [Header("Ascension")]
    public bool isAscension;
    public int ascensionIndex;
    public AscensionModifierModel[] modifiers = new AscensionModifierModel[0];

    [Header("Seasonal Effects")]
    public int positiveEffects;
    public int negativeEffects;
    public int minEffectCost;
    public int maxEffectCost;
    public int difficultyBudget;
    public LocaText effectsMagnitude;

    [Header("Blight")]
    public float blightFootprintRate;
    public float blightCorruptionRate;

    [Header("Rewards")]
    public int preparationPointsBonus;
    public float rewardsMultiplier = 1f;
    public float scoreMultiplier = 1f;

    public string GetDisplayName() => displayName.Text;

    public string GetDescription() => description.Text;
  }
}
