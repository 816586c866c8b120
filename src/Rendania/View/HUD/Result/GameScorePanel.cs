/*
 * Shows the score breakdown and total whenever the panel is enabled. It builds a fresh
 * ScoreCalculator list, fills score slots in list order and sums the points; in a tutorial it
 * deactivates itself instead. The multiplier line shows the difficulty's score multiplier, which
 * is already included in every entry's points.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD.Result
{
    public class GameScorePanel : GameMB
    {
        [SerializeField] TMP_Text scoreCounter;
        [SerializeField] TMP_Text multiplierText;
        [SerializeField] List<ScoreSlot> scoreSlots;

        private void OnEnable()
        {
            SetUp();
        }

        private void SetUp()
        {
            if (!ShouldShowScore())
            {
                SetActive(false);
                return;
            }

            SetUpMultiplier();
            SetUpScore();
            SetActive(true);
        }

        private void SetUpScore()
        {
            var calculator = new ScoreCalculator();
            var scores = calculator.GetScore();
            var i = 0;
            foreach (var s in scores)
                this.GetOrCreate(scoreSlots, i++).SetUp(s);
            this.HideRest(scoreSlots, i);

            // The total is the plain sum of the already-multiplied entries; for example, 30, 22
            // and 10 give 62.
            scoreCounter.text = GetText("GameUI_GameResult_Score", scores.Sum(s => s.points));
        }

        private void SetUpMultiplier()
        {
            // Formatted with one decimal, so a multiplier of 2 is shown as 2.0.
            multiplierText.text = GetText("GameUI_GameResult_Multiplier", GameMB.BiomeService.Difficulty.scoreMultiplier.ToString("n1"));
        }

        private bool ShouldShowScore() => !TutorialService.IsAnyTutorial(Biome);

        private void EditorSetUp()
        {
            this.EnsureComponent(scoreCounter, out scoreCounter, "RewardsHeader");
            this.EnsureArray(scoreSlots, out scoreSlots);
        }
    }
}
