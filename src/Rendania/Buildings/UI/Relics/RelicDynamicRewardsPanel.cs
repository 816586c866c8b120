/*
 * Shows a relic's current and next dynamic reward tier with a countdown slider, and invokes the
 * owner's callback once the reward tier advances or the investigation finishes. It follows the
 * same flow as the effects panel: SetUp fills both slot lists, and an Update pass follows each
 * frame. Tiers are read from the relic's state rather than its model, and the left slots always
 * show the current tier.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Relics
{
  public class RelicDynamicRewardsPanel : GameMB
  {
    [SerializeField] private Slider progressBar;
    [SerializeField] private TMP_Text timerText;
    [SerializeField] private List<EffectSlot> fromSlots;
    [SerializeField] private List<EffectSlot> toSlots;
    private Relic relic;
    private Action onChange;
    private int lastTier;

    public void SetUp(Relic relic, Action onChange)
    {
      this.relic = relic;
      this.onChange = onChange;
      // Compared in CheckForChange each frame; the callback fires on every frame while the live
      // tier is above this value.
      lastTier = relic.state.currentDynamicReward;

      SetUpSlots(relic);

      Update();
    }

    private void SetUpSlots(Relic relic)
    {
      SetUpEffects(
        fromSlots,
        relic.state.rewardsTiers[relic.state.currentDynamicReward],
        false);
      // Index currentDynamicReward + 1 must exist in state.rewardsTiers, so this needs a relic
      // that has not reached its last reward tier.
      SetUpEffects(toSlots, relic.state.rewardsTiers[relic.state.currentDynamicReward + 1],
        false);
    }

    private void Update()
    {
      UpdateTimer();
      CheckForChange();
    }

    private void UpdateTimer()
    {
      // Without a next tier there is no interval to count, so the slider and text are left
      // unchanged.
      if (relic.IsLastDynamicRewardReached())
        return;

      float timeToChange = CalculateTimeToChange();
      timerText.text = MB.RichTextService.GetMinSecTimer(timeToChange);
      // The slider value runs from 0 at the start of an interval to 1 at the change: 45 s left of
      // 60 gives 1 - 45/60 = 0.25.
      progressBar.value = 1f - (timeToChange / relic.GetNextDynamicRewardsInterval());
    }

    private void CheckForChange()
    {
      // Either a tier advance or a finished investigation hands control back to the owner.
      if (relic.IsInvestigationFinished() || lastTier < relic.state.currentDynamicReward)
        onChange.Invoke();
    }

    private float CalculateTimeToChange()
    {
      return relic.state.nextDynamicRewardChange - GameMB.GameTime;
    }

    private void EditorSetUp()
    {
      this.EnsureComponent(progressBar, out progressBar, "ProgressBar");
      this.EnsureComponent(timerText, out timerText, "ProgressBar/TimeText");
      this.EnsureArray(fromSlots, out fromSlots, "Left");
      this.EnsureArray(toSlots, out toSlots, "Right");
    }
  }
}
