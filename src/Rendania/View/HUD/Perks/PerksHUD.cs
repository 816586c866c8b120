/*
 * Keeps the perks bar in step with the perk states. Once the game is ready, a slow update refills
 * the pooled slots and passes the total perk count to the expand button. While collapsed, only
 * reducedAmount visible perks get slots, and toggling the button refills the slots immediately.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Rendania.View.HUD.Perks {
  public class PerksHUD : GameMB {
    [SerializeField]
    List<PerkSlot> slots;

    [SerializeField]
    GridLayout layout;

    [SerializeField]
    UI.ExpandButton expandButton;

    [SerializeField]
    int reducedAmount = 6;

    void Start() {
      CallWhenGameReady(() => SetUpSlowUpdate(SlowUpdate, true));
      CallWhenGameReady(SetUpButton);
    }

    void SlowUpdate() {
      UpdateSlots();
      UpdateButton();
    }

    void UpdateSlots() {
      // Hidden perks are skipped and do not count toward the cap, and all later perks are skipped
      // once the cap is reached.
      int cap = expandButton.IsExpanded.Value ? int.MaxValue : reducedAmount;
      int slotsAmount = 0;
      foreach (var perkState in StateService.Effects.perks.Values) {
        if (perkState.hidden || slotsAmount >= cap) continue;
        this.GetOrCreate(slots, slotsAmount++).SetUp(perkState);
      }
      this.HideRest(slots, slotsAmount);
      layout.Rebuild(slots, slotsAmount);
    }

    void SetUpButton() {
      expandButton.SetUp(reducedAmount);
      // SkipLatestValueOnSubscribe ignores the current value, so only later changes refill the
      // slots. The assignment below starts the bar expanded.
      expandButton.IsExpanded
        .SkipLatestValueOnSubscribe()
        .Subscribe(_ => UpdateSlots())
        .AddTo(this);

      expandButton.IsExpanded.Value = true;
    }

    void UpdateButton() {
      expandButton.UpdateButton(SumSlots());
    }

    int SumSlots() {
      // This counts every perk, hidden ones included.
      return StateService.Effects.perks.Count;
    }

    #region Setup
    void EditorSetUp() {
      this.EnsureComponent(ref expandButton, "Button");
      this.EnsureComponent(ref layout, "Slots");
      this.EnsureArray(ref slots);
    }
    #endregion
  }
}
