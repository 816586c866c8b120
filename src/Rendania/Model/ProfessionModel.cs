/*
 * Profession asset with singular and plural localized names, and the logic object that drives it.
 */
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Actors/Profession")]
  public class ProfessionModel : SO
  {
    public LocaText displayName;
    public LocaText pluralName;
    [SerializeField] ProfessionLogic logic;

    public ProfessionLogic Logic => logic;
  }
}
