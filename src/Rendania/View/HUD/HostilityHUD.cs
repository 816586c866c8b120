/*
 * Shows the hostility level, the points over the next level's threshold and a filled bar. All
 * three are redrawn whenever the points or the level value changes, and the subscriptions wait for
 * CallWhenGameReady. The tooltip text is built on demand from the biome's hostility sources.
 */
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// The forest's hostility on the HUD: its level and its points towards the next level; the tooltip names the
    /// points of each of its sources and the difficulty's multiplier.
    public class HostilityHUD : GameMB
    {
        [SerializeField] TMP_Text levelText;
        [SerializeField] TMP_Text pointsText;
        [SerializeField] Slider pointsBar;
        [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;

        void Start()
        {
            tooltipTrigger.SetUp(GetTooltipDesc);
            CallWhenGameReady(SetUp);
        }

        void SetUp()
        {
            HostilityService.Points.Subscribe(_ => ShowPoints()).AddTo(this);
            HostilityService.Level.Subscribe(_ => ShowPoints()).AddTo(this);
        }

        void ShowPoints()
        {
            levelText.text = GetText(Texts.UI.HostilityHUDTexts.HostilityHeaderText, HostilityService.Level.Value);
            pointsText.text = $"{HostilityService.Points.Value}/{HostilityService.GetPointsForNextLevel()}";
            // The ratio is clamped to 0–1: 5 of 20 points gives 0.25, while 30 of 20 fills the
            // bar.
            pointsBar.value = Mathf.Clamp01((float)HostilityService.Points.Value / HostilityService.GetPointsForNextLevel());
        }

        /// <summary>
        /// Sources with a zero amount are left out, and each line shows amount times points per
        /// unit, e.g. 3 × 2 gives 6. The multiplier line always comes last.
        /// </summary>
        string GetTooltipDesc() =>
            string.Join("\n", Biome.hostility.sources
                .Where(s => HostilityService.GetSourceAmount(s.source) != 0)
                .Select(s => $"{s.label.Text}: {HostilityService.GetSourceAmount(s.source) * HostilityService.GetPointsFor(s.source)}")
                .Append(GetText(Texts.UI.HostilityHUDTexts.MultiplierText, HostilityService.GetMultiplier())));
    }
}
