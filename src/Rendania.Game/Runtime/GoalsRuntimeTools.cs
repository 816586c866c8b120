using Rendania.Model.Meta;
using Rendania.Services;
using Rendania.Services.Meta;

namespace Rendania.Tools.Runtime
{
	public class GoalsRuntimeTools : Serviceable
	{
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
