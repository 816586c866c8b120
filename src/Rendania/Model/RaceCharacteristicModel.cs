/*
 * Serializable entry tying a building tag to an optional villager perk and an optional global
 * effect.
 */
using System;
using Rendania.Buildings;
using Rendania.Characters.Villagers;

namespace Rendania.Model
{
  [Serializable]
  public class RaceCharacteristicModel
  {
    public BuildingTagModel tag;
    [AllowedNull] public VillagerPerkModel effect;
    [AllowedNull] public EffectModel globalEffect;
  }
}
