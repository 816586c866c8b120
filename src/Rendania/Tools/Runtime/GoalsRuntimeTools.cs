/*
 * Console command that marks every unrewarded goal as completed and rewarded and consumes its
 * rewards except experience ones. Goals already rewarded are skipped, so their rewards are not
 * consumed again.
 */
using Rendania.Model.Meta;
using Rendania.Services;
using Rendania.Services.Meta;
using QFSW.QC;

namespace Rendania.Tools.Runtime
{
	public class GoalsRuntimeTools : Serviceable
	{
		[Command("goals.unlock-all", "Completes every goal not yet rewarded and grants its rewards except experience.")]
		public static void UnlockAll()
		{
			foreach (var g in MetaStateService.Goals.goals)
			{
				if (g.rewarded)
					continue;

				g.completed = true;
				g.rewarded = true;

				foreach (var reward in Settings.GetGoal(g.model).rewards)
				{
					if (reward is not ExpMetaRewardModel)
						reward.Consume();
				}
			}
		}
	}
}
