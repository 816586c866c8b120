/*
 * Game-level goal bookkeeping: recalculating goals, marking them shown, and listing completed
 * goals not yet shown as strings.
 */
using System.Collections.Generic;

namespace Rendania.Services
{
public interface IGameGoalsService : IGameService
{
  void RecalculateGameGoals();
  void MarkGoalsAsShown();
  List<string> GetUnshownCompletedGoals();
}
}
