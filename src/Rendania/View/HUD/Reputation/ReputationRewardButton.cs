/*
 * Reward button for the reputation HUD. It shows how many reputation rewards plus wildcard picks
 * are waiting. A click opens the wildcard popup while wildcard picks remain, and the reward pick
 * popup otherwise. Counts refresh from the wildcard and rewards streams once the game is ready,
 * and a sound plays when reputation reaches a new whole point.
 */
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.HUD.Reputation {
  public class ReputationRewardButton : GameMB {
    [SerializeField]
    Button button;

    [SerializeField]
    GameObject content;

    [SerializeField]
    TMP_Text counter;

    int lastPoint;

    void Start() {
      StartButton();
      CallWhenGameReady(Subscribe);
      SetUpDebugUpdate(DebugUpdate);
    }

    void StartButton() {
      button.AddCallback(OnClick);
    }

    void Subscribe() {
      EffectsService.WildcardPicksChanged
        .Subscribe(_ => RefreshButton())
        .AddTo(this);

      ReputationRewardsService.RewardsToCollect
        .Subscribe(_ => RefreshButton())
        .AddTo(this);

      ReputationService.Reputation
        .Subscribe(OnReputationChanged)
        .AddTo(this);
    }

    void OnClick() {
      if (AnyWildcards()) {
        GameBlackboardService.WildcardPopupRequested.OnNext();
      } else {
        ReputationRewardsService.PickPopupRequested.OnNext();
      }
    }

    void DebugUpdate() {
      // A developer input triggers the same action as a click.
      if (MB.InputService.WasTriggered(MB.InputConfig.DevReputationButton, false)) {
        OnClick();
      }
    }

    void RefreshButton() {
      UpdateCounter(ReputationRewardsService.RewardsToCollect.Value + EffectsService.GetWildcardPicksLeft());
    }

    void UpdateCounter(int amount) {
      // With nothing to collect, the content is hidden and the button cannot be clicked.
      content.SetActive(amount > 0);
      counter.text = GetCounterText(amount);
      button.interactable = amount > 0;
    }

    string GetCounterText(int amount) {
      // Pending wildcard picks replace the number with an asterisk.
      if (AnyWildcards()) return "*";
      return amount.ToString();
    }

    bool AnyWildcards() => EffectsService.GetWildcardPicksLeft() > 0;

    void OnReputationChanged(float reputation) {
      // Only a rise in the whole-number part plays the sound. From lastPoint 3, a value of 3.8 is
      // ignored, while 4.1 plays it and stores 4. lastPoint starts at 0.
      if ((int)reputation <= lastPoint) return;
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.ReputationGained);
      lastPoint = (int)reputation;
    }

    #region Setup
    void EditorSetUp() {
      this.EnsureComponent(ref button);
      this.EnsureComponent(ref content, "Content");
      this.EnsureComponent(ref counter, "Content/Counter");
    }
    #endregion
  }
}
