/*
 * Asset holding the legacy goals category label and an active flag, which is on by default.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Goals")]
    public class GoalsConfig : SO
    {
        public LabelModel legacyCategory;
        public bool       isActive     = true;
    }
}
