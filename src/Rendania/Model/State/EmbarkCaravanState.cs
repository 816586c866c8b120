/*
 * One caravan's races, villagers, goods and effects; its lists have no initializers, so they stay
 * null until assigned.
 */
using System.Collections.Generic;

namespace Rendania.Model.State
{
    public class EmbarkCaravanState
    {
        public int                revealedRaces;
        public List<string>       races;
        public List<string>       villagers;
        public List<Good>         embarkGoods;
        public List<string>       embarkEffects;
    }
}
