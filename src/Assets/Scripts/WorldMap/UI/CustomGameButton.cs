using Rendania.View.HUD;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // Opens the custom game's settings once they are unlocked in the Capital; until then its tooltip tells why it is locked.
  public class CustomGameButton : WorldMB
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

    void OnClick() => WorldBlackboardService.CustomGamePopupRequested.OnNext(playShowAnim);

    void VerifyButton()
    {
      button.interactable = !Build.isDemo && MetaPerksService.IsCustomGameEnabled();
      tooltipTrigger.enabled = !button.interactable;
    }

    string GetTooltipDesc() => GetText(Build.isDemo
      ? Texts.UI.CustomGamePopupTexts.LockedInDemo
      : Texts.UI.CustomGamePopupTexts.NotUnlocked);

    void EditorSetUp()
    {
      this.EnsureComponent(button, out button);
      this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
    }
  }
}
