/*
 * Once the controller is ready, this panel reads the local time and the configured next update
 * timestamp. It writes either the today text or a short weekday-day-month date into its text. It
 * stays hidden in demo builds or once that date has passed.
 */
using System;
using TMPro;
using UnityEngine;

namespace Rendania.View.Menu.Update
{
    public class UpdatePanel : MB
    {
        [SerializeField] private TMP_Text timeText;

        DateTime now;
        DateTime nextUpdate;

        void Start()
        {
            CallWhenControllerReady(SetUp);
        }

        void SetUp()
        {
            SetUpLocalTimes();
            SetUpTimeLeftText();

            SetActive(ShouldBeActive());
        }

        void SetUpLocalTimes()
        {
            now = DateTime.Now;
            // The millisecond timestamp is converted to a local date time before it is compared
            // with the local now.
            nextUpdate = TimeService.MsToLocalDateTime(Settings.savesSupportConfig.nextUpdateTimestamp).ToLocalTime();
        }

        void SetUpTimeLeftText()
        {
            timeText.text = GetText("MenuUI_UpdatePanel_TimeLeft", GetTimeLeft());
        }

        string GetTimeLeft()
        {
            if (IsUpdateToday())
            {
                return GetText("MenuUI_UpdatePanel_Today");
            }

            return RichTextService.FormatDate(nextUpdate, "ddd, dd MMM");
        }

        bool IsUpdateToday()
        {
            // Only calendar dates are compared, so any later hour on the same day still counts as
            // today and keeps the panel shown.
            return now.Date == nextUpdate.Date;
        }
        
        bool ShouldBeActive()
        {
            if (Build.isDemo)
            {
                return false;
            }
            
            if (IsBehindSchedule())
            {
                return false;
            }

            return true;
        }

        bool IsBehindSchedule()
        {
            return now.Date > nextUpdate.Date;
        }
    }
}
