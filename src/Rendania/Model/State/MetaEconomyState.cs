/*
 * Meta currency totals by key, a separate tally for the current cycle, and that cycle's
 * experience.
 */
using System.Collections.Generic;

namespace Rendania.Model.State
{
    public class MetaEconomyState
    {
        public Dictionary<string, int> metaCurrencies = new Dictionary<string, int>();
        public Dictionary<string, int> currentCycleMetaCurrencies = new Dictionary<string, int>();
        public int currentCycleExp;
    }
}
