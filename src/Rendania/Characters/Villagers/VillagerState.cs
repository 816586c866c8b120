/*
 * Serializable saved data of a villager: identity, job and housing, life and leaving status, perk
 * totals and resolve effects. Perk modifiers are stored as running sums that perk models add to
 * and subtract from, and timed perks keep their end times.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;

namespace Rendania.Characters.Villagers
{
    [System.Serializable]
    public class VillagerState : ActorState
    {
        public string name;
        public string race;
        public bool isMale;
        public float arrivalTime;
        public float lastUpdate;
        public float nextIdleMove;

        public string profession;
        public int workId;
        public int lastWorkId;
        public int workplaceIndex;
        public bool inWorkplaceTransition;
        public bool isWorking;
        public int house;
        /// <summary>
        /// Good.None while carrying nothing; roles set it on pickup and reset it after handing the
        /// good over.
        /// </summary>
        public Good carriedGood = Good.None;

        public bool isAlive = true;
        public bool shouldLeave;
        public bool isLeaving;
        public VillagerLossType lossType;
        public string lossReasonKey;

        public VillagerPerksState perks = new VillagerPerksState();
        public Dictionary<string, VillagerResolveEffectState> resolveEffects = new Dictionary<string, VillagerResolveEffectState>();
        public int resolveTicks = 1;
    }

    [System.Serializable]
    public class VillagerPerksState
    {
        /// <summary>
        /// Speed is a multiplier starting at 1 that perk bonuses are added to, so a 0.2 bonus makes
        /// it 1.2.
        /// </summary>
        public float speedFactor = 1f;
        public float chanceForExtraProduction;
        public float chanceForNoProduction;
        public Dictionary<string, float> professionsExtraProductionChances = new Dictionary<string, float>();

        public List<string> otherPerks = new List<string>();
        public List<string> weatherPerks = new List<string>();
        public List<string> workplacePerks = new List<string>();
        public List<string> workplaceGlobalPerks = new List<string>();
        public List<string> needsPerks = new List<string>();
        public List<VillagerDynamicPerkState> dynamicPerks = new List<VillagerDynamicPerkState>();
    }

    public class VillagerDynamicPerkState
    {
        public float endTime;
        public string model;
    }

    public class VillagerResolveEffectState
    {
        public int resolve;
        public int ticks;

        /// <summary>
        /// Total resolve is the per-tick value times the ticks, e.g. 2 over 3 ticks gives 6; it is
        /// computed, so it is left out of the JSON.
        /// </summary>
        [JsonIgnore] public int Resolve => resolve * ticks;

        public VillagerResolveEffectState(int resolve, int ticks)
        {
            this.resolve = resolve;
            this.ticks = ticks;
        }
    }
}
