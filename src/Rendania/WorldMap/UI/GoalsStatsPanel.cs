/*
 * Shows lifetime meta statistics: completed goals, games won, lost and started, win ratio and time
 * spent. All values are recomputed and written to the texts every frame in Update.
 */
using System;
using System.Linq;
using Rendania.Model.State;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI
{
	public class GoalsStatsPanel : MB
	{
		[SerializeField] TMP_Text completedGoals;
		[SerializeField] TMP_Text gamesStarted;
		[SerializeField] TMP_Text gamesWon;
		[SerializeField] TMP_Text gamesLost;
		[SerializeField] TMP_Text winRatio;
		[SerializeField] TMP_Text timeSpent;

		MetaStats Stats => MetaStateService.Stats;

		void Update()
		{
			SetUpValues();
		}

		void SetUpValues()
		{
			completedGoals.text = CountCompletedGoals().ToString();
			gamesStarted.text = GetGamesStarted().ToString();
			gamesLost.text = Stats.gamesLost.ToString();
			gamesWon.text = Stats.gamesWon.ToString();
			winRatio.text = GetWinRatio().ToString("P2");
			timeSpent.text = RichTextService.FormatSpan(TimeSpan.FromSeconds(Stats.timeSpentInGame), "hh\\:mm\\:ss");
		}

		/// <summary>
		/// Games started is not read from a counter; it is derived as games lost plus games won.
		/// </summary>
		int GetGamesStarted() => Stats.gamesLost + Stats.gamesWon;

		/// <summary>
		/// Returns 0 when no games were played, so the ratio never divides by zero. With 3 won and
		/// 1 lost it returns 0.75, which the P2 format writes as a percentage with two decimals.
		/// </summary>
		float GetWinRatio()
		{
			if (GetGamesStarted() == 0)
			{
				return 0f;
			}

			return (float)Stats.gamesWon / GetGamesStarted();
		}

		int CountCompletedGoals()
			=> MetaStateService.Goals.goals.Count(g => g.completed);

		void EditorSetUp()
		{
			this.EnsureComponent(completedGoals, out completedGoals, "CompletedGoals/Value");
			this.EnsureComponent(gamesStarted, out gamesStarted, "GamesStarted/Value");
			this.EnsureComponent(gamesWon, out gamesWon, "GamesWon/Value");
			this.EnsureComponent(gamesLost, out gamesLost, "GamesLost/Value");
			this.EnsureComponent(winRatio, out winRatio, "WinRatio/Value");
			this.EnsureComponent(timeSpent, out timeSpent, "TimeSpent/Value");
		}
	}
}
