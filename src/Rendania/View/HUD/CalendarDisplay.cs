using Rendania.Model;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// The settlement's calendar on the HUD: the season and its quarter, how far the season has gone, and in its
    /// tooltip the year and the time left until the next season.
    public class CalendarDisplay : GameMB
    {
        [SerializeField] TMP_Text seasonText;
        [SerializeField] TMP_Text quarterText;
        [SerializeField] Slider seasonBar;
        [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;

        void Start()
        {
            // The description is passed as a method and built at show time, so it can be wired
            // before the game is ready.
            tooltipTrigger.SetUp(GetTooltipDesc);
            CallWhenGameReady(SetUp);
        }

        void SetUp()
        {
            // Season and quarter names change only on these events. The bar moves continuously, so
            // Update sets it every frame.
            CalendarService.OnSeasonChanged.Subscribe(_ => ShowDate()).AddTo(this);
            CalendarService.OnQuarterChanged.Subscribe(_ => ShowDate()).AddTo(this);
            ShowDate();
        }

        void Update()
        {
            // Skipped until the game is active, since the calendar has no progress to read before
            // then.
            if (IsGameActive)
                seasonBar.value = CalendarService.GetCurrentSeasonProgress();
        }

        void ShowDate()
        {
            seasonText.text = CalendarService.Season.Localize();
            quarterText.text = CalendarService.Quarter.Localize();
        }

        /// <summary>
        /// The time left is rounded up, so 12.2 shows as 13 and reads 0 only when the change is
        /// due.
        /// </summary>
        string GetTooltipDesc() => GetText(Texts.UI.CalendarDisplay.TooltipDescription, CalendarService.Year,
            CalendarService.Season.Localize(), Mathf.CeilToInt(CalendarService.GetTimeTillNextSeasonChange()));
    }
}
