/*
 * Holds a single news switch, which is on by default in new assets.
 */
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/News")]
    public class NewsConfig : SO {
        public bool enabled = true;
    }
}
