/*
 * Map object model for a natural resource. It names the good it produces, lists extra goods with
 * their chances, and references the prefab. RefGoodName is the name of the main production good.
 */
using Rendania.MapObjects;
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu(menuName = "Rendania/Map Objects/Natural Resource")]
    public class NaturalResourceModel : SO
    {
        public GoodRef production;
        public GoodRefChance[] extraProduction = new GoodRefChance[0];
        public NaturalResource prefab;

        public string RefGoodName => production.Name;
    }
}
