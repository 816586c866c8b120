using Rendania.View.HUD;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // Opens today's challenge once it is unlocked in the Capital; until then its tooltip tells why it is locked.
  public class DailyChallengeButton : WorldMB
  {
    [SerializeField] bool playShowAnim = true;
    [SerializeField] Button button;
    [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;

    void Start()
    {
      button.AddCallback(OnClick);
      tooltipTrigger.SetUp(GetTooltipDesc);
      WorldBlackboardService.CapitalUpgradeUnlocked.Subscribe(_ => VerifyButton()).AddTo(this);
      CallWhenMapReady(VerifyButton);
    }

    void OnClick() => WorldBlackboardService.DailyChallengePopupRequested.OnNext(playShowAnim);

    void VerifyButton()
    {
      button.interactable = !Build.isDemo && MetaPerksService.IsDailyChallengeEnabled();
      tooltipTrigger.enabled = !button.interactable;
    }

    string GetTooltipDesc() => GetText(Build.isDemo
      ? Texts.UI.DailyChallengePopupTexts.LockedInDemo
      : Texts.UI.DailyChallengePopupTexts.NotUnlocked);

    void EditorSetUp()
    {
      this.EnsureComponent(button, out button);
      this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
    }
  }
}
