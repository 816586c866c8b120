/*
 * Saved lists of content names by category, plus caravan goods as string keys with integer values.
 * Every collection starts empty rather than null, so readers can iterate without null checks.
 */
using System.Collections.Generic;

namespace Rendania.Model.State
{
    public class ContentState
    {
        public List<string> buildings              = new List<string>();
        public List<string> essentialBuildings     = new List<string>();
        public List<string> traders                = new List<string>();
        public List<string> effects                = new List<string>();
        public List<string> races                  = new List<string>();
        public List<string> embarkEffects          = new List<string>();
        public List<string> embarkEffectsMetaRewards = new List<string>();
        public List<string> embarkGoodsMetaRewards = new List<string>();
        public Dictionary<string, int> caravanGoods = new Dictionary<string, int>();

    }
}
