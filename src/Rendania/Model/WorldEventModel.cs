/*
 * Asset data for a world map event: a demo flag, an interaction sound, its localized name and
 * description, the WorldEvent prefab and its meta rewards.
 */
using Rendania.Model.Meta;
using Rendania.Model.Sound;
using Rendania.WorldMap.Controllers;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/WorldMap/World Event")]
  public class WorldEventModel : SO
  {
    public bool isInDemo;
    public SoundRef interactionSound;
    public LocaText displayName;
    public LocaText description;
    public WorldEvent prefab;
    public MetaRewardModel[] rewards;
  }
}
