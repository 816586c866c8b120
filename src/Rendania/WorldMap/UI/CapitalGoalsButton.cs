/*
 * Opens the goals popup from the capital panel and shows how many goals are completed but not yet
 * rewarded. The button is interactable only when the goalsEnabled perk is set; while it is locked,
 * a tooltip explains why. The state is checked again when the object is enabled and when a capital
 * upgrade unlocks, and the counter refreshes every frame.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rendania.View.HUD;
using UniRx;

namespace Rendania.WorldMap.UI
{
  public class CapitalGoalsButton : WorldMB
  {
    [SerializeField] bool playShowAnim = true;
    [SerializeField] Button button;
    [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;

    [Header("Optional")]
    [SerializeField] GameObject amountParent;
    [SerializeField] TMP_Text amountCounter;

    void Start()
    {
      StartButtons();
      StartTooltip();
      PrepareForEvents();
      SetUpUpdate(SelfUpdate);
    }

    void StartTooltip() => tooltipTrigger.SetUp(GetTooltipDesc);
    void StartButtons() => button.AddCallback(OnClick);

    void PrepareForEvents() =>
      WorldBlackboardService.CapitalUpgradeUnlocked.Subscribe(_ => VerifyButton()).AddTo(this);

    void OnEnable()
    {
      // OnEnable can run before the world services are loaded, and in that case the check is
      // skipped.
      if (!WorldServices.Loaded)
      {
        return;
      }

      VerifyButton();
    }

    void SelfUpdate()
    {
      SetUpAmount();
    }


    void OnClick() => MB.BlackboardService.GoalsPopupRequested.OnNext(playShowAnim);

    void VerifyButton()
    {
      button.interactable = MB.MetaStateService.Perks.goalsEnabled;
      // The tooltip is enabled only while the button is locked.
      tooltipTrigger.enabled = !button.interactable;
    }


    void SetUpAmount()
    {
      // The counter is optional; when it is unassigned the amount display is left as it is.
      if (amountCounter == null)
      {
        return;
      }

      // For example, three completed goals of which one has been rewarded shows 2. Zero hides the
      // parent object.
      var editable = MB.MetaStateService.Goals.goals.Count(g => g.completed && !g.rewarded);
      amountParent.SetActive(editable > 0);
      amountCounter.text = editable.ToString();
    }

    string GetTooltipDesc() => GetText("WorldUI_CapitalPanel_GoalsButton_LockedTooltip_Desc");

    void EditorSetUp()
    {
      this.EnsureComponent(button, out button);
      this.EnsureComponent(amountParent, out amountParent, "Amount");
      this.EnsureComponent(amountCounter, out amountCounter, "Amount/Text");
      this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
    }
  }
}
