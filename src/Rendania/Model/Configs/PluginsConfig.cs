/*
 * Holds one plugin switch, off by default in new assets.
 */
using UnityEngine;

namespace Rendania.Model.Configs {
    [CreateAssetMenu(menuName = "Rendania/Configs/Plugins")]
    public class PluginsConfig : SO {
        public bool corsairActive;
    }
}
