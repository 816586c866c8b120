/*
 * Holds the localized tips and one interval value, 5 by default.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Tips")]
    public class TipsConfig : SO
    {
        public LocaText[] tips;
        public float interval = 5f;
    }
}
