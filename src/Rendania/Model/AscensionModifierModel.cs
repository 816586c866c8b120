/*
 * Asset data for an ascension modifier: a short description, its effect, and a flag for being
 * shown.
 */
using UnityEngine;

namespace Rendania.Model
{
  [CreateAssetMenu(menuName = "Rendania/Difficulty/Ascension Modifier")]
  public class AscensionModifierModel : SO
  {
    public LocaText shortDesc;
    public bool isShown = true;
    public EffectModel effect;
  }
}
