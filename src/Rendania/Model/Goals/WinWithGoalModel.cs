namespace Rendania.Model.Goals
{
    // Progress counts within one game: the goal is completed by winning that game with at least the amount.
    public abstract class WinWithGoalModel : GoalModel
    {
        public override void GameFinished(GoalState state, bool hasWon)
        {
            if (DebugModes.Goals || hasWon && state.progress >= amount)
                GoalsService.MarkAsCompleted(state);

            // Reset whether the game was won or lost, so progress never carries into the next
            // game.
            state.progress = 0;
        }
    }
}
