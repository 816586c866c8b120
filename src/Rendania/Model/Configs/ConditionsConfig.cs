/*
 * Asset holding one model tag each for blight, grass, ore, trade and rainpunk.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Conditions")]
    public class ConditionsConfig : SO
    {
        public ModelTag blightTag;
        public ModelTag grassTag;
        public ModelTag oreTag;
        public ModelTag tradeTag;
        public ModelTag rainpunkTag;
    }
}
