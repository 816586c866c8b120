/*
 * One upgrade level of a building: its sets of required goods and its perk options, both empty
 * arrays by default.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
    [Serializable]
    public class BuildingLevelModel
    {
        public GoodsSet[] requiredGoods = new GoodsSet[0];
        public BuildingPerkModel[] options = new BuildingPerkModel[0];
    }
}
