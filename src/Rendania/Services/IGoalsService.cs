/*
 * Meta-level goal tracking: it marks, rewards and resets goals. Completion and reward events are
 * Subjects, so only subscribers present at the moment of the push receive them.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model.Goals;
using Rendania.Model.Orders;
using QFSW.QC;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
public interface IGoalsService : IMetaService
{
  Subject<GoalState> OnGoalCompleted { get; }
  Subject<GoalState> OnGoalRewarded { get; }
  void MarkAsCompleted(GoalState state);
  void RewardGoal(GoalState state, GoalModel model);
  void ResetUncompletedGoals();
}
}
