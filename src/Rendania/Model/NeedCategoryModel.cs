/*
 * Asset grouping needs under a localized name, with flags for solving hunger and being
 * house-based.
 */
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Need Category")]
  public class NeedCategoryModel : SO
  {
    public bool solveHunger;
    public bool isHouseBased;
    public LocaText displayName;
  }
}
