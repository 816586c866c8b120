/*
 * Holds state that lives outside a single game: account, level, economy, goals, tutorial, rewards
 * and related sections. Most sections are created by their field initializers. LevelState can
 * produce an independent copy of itself, and MetaRewardsState keeps its pending experience and
 * reward names in plain lists.
 */
using System.Collections.Generic;
using Rendania.View.HUD;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Model.State
{
    public class MetaState
    {
        public AccountState account = new AccountState();
        public LevelState level = new LevelState();
        /// <summary>
        /// version, content, perks, embarkBonuses and gameConditions have no initializer and start
        /// null, unlike the other sections. embarkBonusesSeed starts at 0.
        /// </summary>
        public string version;
        public ContentState content;
        public MarketingState marketing = new MarketingState();
        public MetaAnalyticsState analytics = new MetaAnalyticsState();
        public MetaStats stats = new MetaStats();
        public MetaGameplayState gameplay = new MetaGameplayState();
        public CapitalState capitalState = new CapitalState();
        public MetaPerksState perks;
        public MetaEconomyState economy = new MetaEconomyState();
        public MetaRewardsState rewards = new MetaRewardsState();
        public TutorialState tutorial = new TutorialState();

        public MetaGoalsState goals = new MetaGoalsState();
        public SavesSupportState savesSupport = new SavesSupportState();
        public EmbarkBonusesState embarkBonuses;
        public MetaConditionsState gameConditions;
        public int embarkBonusesSeed;
    }

    public class AccountState
    {
        public string gameId;
        public string cognitoId;
        public bool fullVersion;
    }

    public class LevelState
    {
        public int level;
        public int exp;
        public int targetExp;

        /// <summary>
        /// Copies the three ints into a new instance, so changing the copy leaves this LevelState
        /// untouched.
        /// </summary>
        public LevelState Copy() => new LevelState
        {
            level = level,
            exp = exp,
            targetExp = targetExp
        };
    }

    public class MetaRewardsState
    {
        public int expToGrant;
        /// <summary>
        /// activeRewards and rewardsToGrant start empty. Being lists, they keep order and allow the
        /// same name twice.
        /// </summary>
        public List<string> activeRewards = new List<string>();
        public List<string> rewardsToGrant = new List<string>();
    }
}
