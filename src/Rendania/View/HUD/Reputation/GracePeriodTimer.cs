/*
 * Shows a grace-period countdown while ReputationService reports a pending reputation penalty and
 * the game is not finished. A sound plays when the timer appears and on each whole-second drop of
 * the remaining time.
 */
using UnityEngine;
using TMPro;

namespace Rendania.View.HUD.Reputation {
  public class GracePeriodTimer : GameMB {
    [SerializeField]
    TMP_Text counter;

    float lastGracePeriodLeft;

    void Start() {
      SetUpUpdate(SelfUpdate, false);
      SetUpUpdate(UpdateCounter, true);
    }

    void SelfUpdate() {
      if (ShouldHide()) {
        Hide();
      } else if (ShouldShow()) {
        Show();
      }
    }

    bool ShouldShow() {
      if (ReputationService.IsGameFinished()) return false;
      return !ActiveSelf && ReputationService.HasReputationPenaltyToLoose();
    }

    bool ShouldHide() {
      if (ReputationService.IsGameFinished()) return true;
      return ActiveSelf && !ReputationService.HasReputationPenaltyToLoose();
    }

    void Show() {
      // Taking the current value here means the first counter update compares against this
      // period's start rather than a stale value from an earlier one.
      lastGracePeriodLeft = StateService.GameObjectives.gracePeriodLeft;
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.GracePeriodStart);
      SetActive(true);
    }

    void Hide() {
      SetActive(false);
    }

    void UpdateCounter() {
      float left = Mathf.Max(0, StateService.GameObjectives.gracePeriodLeft);
      // A tick plays when the whole-second part falls; for example, 5.9 to 4.99 gives 5 to 4.
      // Negative time is shown as 0.
      if ((int)left < (int)lastGracePeriodLeft) {
        MB.SoundsManager.PlaySoundEffect(MB.Sounds.GracePeriodTick);
      }
      counter.text = MB.RichTextService.GetMinSecTimer(left);
      lastGracePeriodLeft = left;
    }

    #region Setup
    void EditorSetUp() {
      this.EnsureComponent(ref counter, "Timer/Counter");
    }
    #endregion
  }
}
