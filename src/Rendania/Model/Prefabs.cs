/*
 * Settings asset gathering shared visual resources: common colors, materials, default good
 * prefabs, icons and a text tag. The season icons and colors are private serialized fields, read
 * in this class only through the GetIconFor, GetSimpleIconFor and GetColorFor switches. Each
 * switch covers Drizzle, Clearance and Storm and throws NotImplementedException for any other
 * Season value.
 */
using System;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Settings/Prefabs")]
  public class Prefabs : SO
  {
    [Header("Common Colors")]
    public Color LightRed = new Color(0.792f, 0.325f, 0.325f, 1);
    public Color LightGreen = new Color(0.678f, 1f, 0.184f, 1);
    public Color LightYellow = new Color(0.924f, 0.648f, 0.152f, 1);

    public Material SpriteDefaultMaterial;
    public Material SpriteOverlayMaterial;
    public Material UIGreyscaleMaterial;
    public Material UIDarkGreyscaleMaterial;
    public Material UIGreenGreyscaleMaterial;
    public Material UIRedGreyscaleMaterial;
    public Material UISepiaMaterial;

    public GameObject DefaultGoodPrefab;
    public GoodsPile DefaultGoodsPilePrefab;
    public Sprite ReputationIcon;
    public Sprite NegativeReputationIcon;
    public Sprite LockedIcon;

    public Color effectPositiveGlow;
    public Color effectNegativeGlow;

    /// <summary>
    /// Private but serialized, so they are assigned in the inspector and read through the season
    /// switches below.
    /// </summary>
    [SerializeField] Sprite drizzleIcon;
    [SerializeField] Sprite clearanceIcon;
    [SerializeField] Sprite stormIcon;
    [SerializeField] Sprite drizzleSimpleIcon;
    [SerializeField] Sprite clearanceSimpleIcon;
    [SerializeField] Sprite stormSimpleIcon;

    [SerializeField] Color drizzleColor;
    [SerializeField] Color clearanceColor;
    [SerializeField] Color stormColor;

    [Header("Popups Colors")]
    public Color popupInitialBlendColor;
    public Color popupBlendColor;

    [Header("Perks Colors")]
    public Color commonColor;
    public Color uncommonColor;
    public Color rareColor;
    public Color epicColor;
    public Color legendaryColor;
    public Color mythicColor;

    [Header("Villagers Icons")]
    public Sprite villagerBreakIcon;
    public Sprite villagerProductionIcon;
    public Sprite villagerMovingIcon;
    public Sprite villagerTransportingIcon;
    public Sprite villagerIdleIcon;
    public Sprite villagerFireIcon;

    [Header("Races Dual Icons")]
    public Sprite raceUnknownRoundIcon;
    public Sprite defaultWorkplaceIcon;

    [Header("Automaton Icons")]
    public Sprite automatonRoundIcon;

    /// <summary>
    /// Picks a color from the sign of amount alone: 3 gives LightGreen, -2 gives LightRed and 0
    /// gives LightYellow.
    /// </summary>
    public Color GetDarkColorForAmount(int amount)
    {
      if (amount > 0)
        return LightGreen;
      if (amount < 0)
        return LightRed;
      return LightYellow;
    }

    /// <summary>
    /// Full season icon; an undefined Season value, such as a cast integer, throws with that value
    /// in the message.
    /// </summary>
    public Sprite GetIconFor(Season season)
    {
      switch (season)
      {
        case Season.Drizzle: return drizzleIcon;
        case Season.Clearance: return clearanceIcon;
        case Season.Storm: return stormIcon;
        default: throw new NotImplementedException(season.ToString());
      }
    }

    /// <summary>
    /// Same mapping as GetIconFor, but it returns the simple icon variants.
    /// </summary>
    public Sprite GetSimpleIconFor(Season season)
    {
      switch (season)
      {
        case Season.Drizzle: return drizzleSimpleIcon;
        case Season.Clearance: return clearanceSimpleIcon;
        case Season.Storm: return stormSimpleIcon;
        default: throw new NotImplementedException(season.ToString());
      }
    }

    /// <summary>
    /// Season tint, with the same three cases and the same exception for any other value.
    /// </summary>
    public Color GetColorFor(Season season)
    {
      switch (season)
      {
        case Season.Drizzle: return drizzleColor;
        case Season.Clearance: return clearanceColor;
        case Season.Storm: return stormColor;
        default: throw new NotImplementedException(season.ToString());
      }
    }

    [Header("Text Icons")]
    public string tradeCurrencyAlphaIconText = "<sprite name=\"amber_a\">";

    /// <summary>
    /// Serializable pairing of a set of races with one shared icon.
    /// </summary>
    [Serializable]
    public class DualRaceIcon
    {
      public RaceModel[] races;
      public Sprite icon;
    }
  }
}
