/*
 * Embark bonus selections: offered and picked buildings, offered effects and picked rewards as
 * name-cost entries, offered and picked goods with amounts, and caravan states. Every list starts
 * empty.
 */
using System.Collections.Generic;

namespace Rendania.Model.State
{
    public class EmbarkBonusesState
    {
        public List<ConditionPickState> buildingsOptions = new List<ConditionPickState>();
        public List<ConditionPickState> buildingsPicked  = new List<ConditionPickState>();
        public List<ConditionPickState> effectsOptions   = new List<ConditionPickState>();
        public List<ConditionPickState> rewardsPicked    = new List<ConditionPickState>();
        public List<GoodPickState>      goodsOptions     = new List<GoodPickState>();
        public List<GoodPickState>      goodsPicked      = new List<GoodPickState>();
        public List<EmbarkCaravanState> caravans         = new List<EmbarkCaravanState>();
    }
}
