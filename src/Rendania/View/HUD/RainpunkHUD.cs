using System.Collections.Generic;
using Rendania.Buildings.UI;
using UnityEngine;

namespace Rendania.View.HUD
{
    /// The water tanks on the HUD, one bar for each water, where the rainpunk is enabled.
    public class RainpunkHUD : GameMB
    {
        [SerializeField] GameObject content;
        [SerializeField] List<WaterTankBar> tanks;

        void Start()
        {
            // Hidden until the first slow update decides whether rainpunk is enabled.
            content.SetActive(false);
            CallWhenGameReady(() => SetUpSlowUpdate(SlowUpdate, true));
        }

        void SlowUpdate()
        {
            // Checked again on every slow update, so the tanks appear if rainpunk becomes enabled
            // mid-game. Every water's bar is set up each time, and bars are created when there are
            // fewer than waters.
            content.SetActive(MetaPerksService.IsRainpunkEnabled());
            for (var i = 0; i < Settings.Waters.Length; i++)
                tanks.GetOrCreate(i).SetUp(Settings.Waters[i]);
        }
    }
}
