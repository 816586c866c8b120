/*
 * Gives one access point to the meta state: a root MetaState, sixteen typed sub-state getters, and
 * five operations. Four operations return nothing. HaveFinishedTutorialGames is the only query.
 */
using Rendania.Model.State;
using Rendania.WorldMap;
using UnityEngine;

namespace Rendania.Services
{
    public interface IMetaStateService : IMetaService
    {
        /// <summary>
        /// Every member here is a getter only, so callers cannot replace any of these state
        /// references through this interface.
        /// </summary>
        MetaState State { get; }

        AccountState Account { get; }
        ContentState Content { get; }
        LevelState Level { get; }
        MetaPerksState Perks { get; }
        MetaStats Stats { get; }
        MarketingState Marketing { get; }
        MetaConditionsState GameConditions { get; }
        EmbarkBonusesState EmbarkBonuses { get; }
        MetaAnalyticsState Analytics { get; }
        MetaGameplayState Gameplay { get; }
        CapitalState Capital { get; }
        MetaEconomyState Economy { get; }
        MetaRewardsState Rewards { get; }
        TutorialState Tutorial { get; }
        MetaGoalsState Goals { get; }
        SavesSupportState SavesSupport { get; }

        /// <summary>
        /// These operations return nothing, so callers read their effects back through the state
        /// getters above.
        /// </summary>
        void SaveState();
        void RebuildEmbarkBonuses();
        void RandomizeGameConditions();
        void ResetProgress();
        bool HaveFinishedTutorialGames();
    }
}
