/*
 * Once the game is ready, wires the pause button and the speed buttons to TimeScaleService and
 * keeps the speed text in step with the service's Scale stream.
 */
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    /// The game's speed on the HUD: the pause button and a button for each of the game's speeds; the current speed is shown.
    public class TimeScalePanel : GameMB
    {
        [SerializeField] Button pauseButton;
        [SerializeField] List<Button> speedButtons;
        [SerializeField] TMP_Text speedText;
        [SerializeField] SimpleTooltipRemoteTrigger pauseTooltipTrigger;

        void Start()
        {
            pauseTooltipTrigger.SetUp(() => GetText(Texts.UI.TimeScalePanel.PauseDescription));
            CallWhenGameReady(SetUp);
        }

        void SetUp()
        {
            pauseButton.OnClickAsObservable().Subscribe(_ => TogglePause()).AddTo(this);
            for (var i = 0; i < speedButtons.Count; i++)
            {
                // Buttons match Speeds by position. speedButtons must not hold more entries than
                // Speeds, or this index throws.
                var speed = Rendania.Services.TimeScaleService.Speeds[i];
                // The lambda captures the loop-local copy, so each button passes its own speed,
                // not the last one.
                speedButtons[i].OnClickAsObservable().Subscribe(_ => TimeScaleService.Change(speed, true)).AddTo(this);
            }

            TimeScaleService.Scale.Subscribe(ShowScale).AddTo(this);
        }

        void TogglePause()
        {
            if (TimeScaleService.IsPaused())
                TimeScaleService.Unpause(true);
            else
                TimeScaleService.Pause(true);
        }

        /// <summary>
        /// The invariant culture keeps a dot as the decimal separator, so 1.5 reads x1.5 in every
        /// locale.
        /// </summary>
        void ShowScale(float scale) => speedText.text = "x" + scale.ToString(CultureInfo.InvariantCulture);
    }
}
