/*
 * Shows a relic's current and upcoming dynamic effect tier side by side, with a countdown and a
 * progress fill toward the next change, and tells its owner when the tier has moved on. SetUp
 * stores the relic, the callback and the tier index at that moment, fills both slot lists, then
 * runs Update once. Unity then runs Update each frame while the panel is active, refreshing the
 * timer and comparing the stored tier with the live one. The owner is expected to respond by
 * calling SetUp again, which re-reads lastTier.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Relics
{
  public class RelicDynamicEffectsPanel : GameMB
  {
    [SerializeField] private Image progressBar;
    [SerializeField] private TMP_Text timerText;
    [SerializeField] private List<EffectSlot> fromSlots;
    [SerializeField] private List<EffectSlot> toSlots;

    private Relic relic;
    private Action onChange;
    /// <summary>
    /// Tier index captured at SetUp; while the live index is higher, CheckForChange invokes
    /// onChange on every frame until SetUp runs again.
    /// </summary>
    private int lastTier;

    public void SetUp(Relic relic, Action onChange)
    {
      this.relic = relic;
      this.onChange = onChange;
      lastTier = relic.state.currentDynamicEffect;

      SetUpSlots(relic);

      // Called directly so the timer text and fill are correct before the first frame renders.
      Update();
    }

    private void SetUpSlots(Relic relic)
    {
      SetUpEffects(
        fromSlots,
        relic.model.effectsTiers[GetFromIndex(relic)].effect,
        EffectContextType.Building,
        relic.Id,
        false);
      // Reads the tier at currentDynamicEffect + 1, so this must only run while the last dynamic
      // tier has not been reached.
      SetUpEffects(
        toSlots,
        relic.model.effectsTiers[relic.state.currentDynamicEffect + 1].effect,
        EffectContextType.Building,
        relic.Id,
        false);
    }

    /// <summary>
    /// With currentDynamicEffect 2 and continuousTicks 0 this returns 2; with continuousTicks 3 it
    /// returns 3, the same tier the "to" slots show.
    /// </summary>
    private static int GetFromIndex(Relic relic)
    {
      if (relic.state.continuousTicks > 0)
        return relic.state.currentDynamicEffect + 1;

      return relic.state.currentDynamicEffect;
    }

    private void Update()
    {
      UpdateTimer();
      CheckForChange();
    }

    private void UpdateTimer()
    {
      // On the last tier there is no next change to count toward, so the timer and fill keep their
      // last values.
      if (relic.IsLastDynamicEffectReached())
        return;

      float timeToChange = CalculateTimeToChange();
      timerText.text = MB.RichTextService.GetMinSecTimer(timeToChange);
      // Fill is the elapsed share of the interval: 30 s left of a 120 s interval gives 1 - 30/120
      // = 0.75.
      progressBar.fillAmount = 1f - (timeToChange / relic.GetNextDynamicEffectsInterval());
    }

    private void CheckForChange()
    {
      // A finished investigation also triggers the callback, so the owner can hide or rebuild the
      // panel.
      if (relic.IsInvestigationFinished() || lastTier < relic.state.currentDynamicEffect)
        onChange.Invoke();
    }

    private float CalculateTimeToChange()
    {
      // Seconds until the scheduled change; this goes negative once GameTime passes
      // nextDynamicEffectChange.
      return relic.state.nextDynamicEffectChange - GameMB.GameTime;
    }

    private void EditorSetUp()
    {
      this.EnsureComponent(progressBar, out progressBar, "ProgressBar/Fill");
      this.EnsureComponent(timerText, out timerText, "ProgressBar/TimeText");
      this.EnsureArray(fromSlots, out fromSlots, "Left");
      this.EnsureArray(toSlots, out toSlots, "Right");
    }
  }
}
