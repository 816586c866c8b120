/*
 * Asset describing a cart actor: its icons and localized texts for display, the Cart prefab to
 * spawn, and its starting capacity and speed.
 */
using Rendania.Characters.Carts;
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Actors/Cart")]
  public class CartModel : SO
  {
    [Header("Presentation")]
    public Sprite icon;
    public Sprite roundIcon;
    public LocaText displayName;
    public LocaText description;

    [Header("Prefabs")]
    public Cart prefab;

    [Header("Stats")]
    public int baseCapacity = 5;
    public float baseSpeed = 1f;
  }
}
