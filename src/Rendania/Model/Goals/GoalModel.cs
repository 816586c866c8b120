/*
 * Base for meta goals. It holds the text, rewards, target amount and flags that every goal shares,
 * plus the progress rule that subclasses call. Progress is kept in a GoalState that the caller
 * passes in. AddProgress adds to it and hands the state to GoalsService once amount is reached.
 * When a game finishes or resets, progress is cleared only for goals with resetEachGame set.
 */
using Rendania.Model.Meta;
using UnityEngine;

namespace Rendania.Model.Goals
{
    public abstract class GoalModel : SO
    {
        public LocaText displayName;
        [SerializeField] protected LocaText description;
        public Sprite icon;
        public LabelModel label;
        public MetaRewardModel[] rewards = new MetaRewardModel[0];

        [Header("Objective")]
        [Tooltip("Amount to reach to complete the goal")]
        public int amount = 1;
        [Tooltip("Progress counts within a single game")]
        public bool resetEachGame;

        [Header("Availability")]
        public bool isInDemo = true;
        public bool isLegacy;

        [Header("Achievement")]
        public bool isAchiv;
        public string achivId;

        public virtual string Description => TryFormat(description.Text, amount);

        /// <summary>
        /// By default, finishing a game counts as a reset regardless of the outcome. Subclasses
        /// override this to judge the result.
        /// </summary>
        public virtual void GameFinished(GoalState state, bool hasWon) => OnGameReset(state);

        public void OnGameReset(GoalState state)
        {
            if (resetEachGame)
                state.progress = 0;
        }

        /// <summary>
        /// Completion is checked after each addition. With amount 5 and progress 4, adding 1.5
        /// gives 5.5 and marks the goal completed. Debug mode marks it on any call.
        /// </summary>
        protected void AddProgress(GoalState state, float value)
        {
            state.progress += value;
            if (DebugModes.Goals || state.progress >= amount)
                GoalsService.MarkAsCompleted(state);
        }
    }
}
