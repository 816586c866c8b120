/*
 * Base for world-map buttons that raise a popup request; a subclass supplies the subject to raise,
 * the unlock test and two tooltip texts. The button is interactable only outside the demo and
 * while IsUnlocked holds. This is rechecked when the map is ready and on each capital upgrade
 * unlock, and the tooltip is enabled only while the button is not interactable.
 */
using Rendania.View.HUD;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // Opens its popup once the popup is unlocked in the Capital; until then its tooltip tells why it is locked.
  public abstract class UnlockablePopupButton : WorldMB
  {
    [SerializeField] bool playShowAnim = true;
    [SerializeField] Button button;
    [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;

    protected abstract Subject<bool> PopupRequested { get; }
    protected abstract string LockedInDemoText { get; }
    protected abstract string NotUnlockedText { get; }

    protected abstract bool IsUnlocked();

    void Start()
    {
      button.AddCallback(OnClick);
      tooltipTrigger.SetUp(GetTooltipDesc);
      WorldBlackboardService.CapitalUpgradeUnlocked.Subscribe(_ => VerifyButton()).AddTo(this);
      CallWhenMapReady(VerifyButton);
    }

    void OnClick() => PopupRequested.OnNext(playShowAnim);

    void VerifyButton()
    {
      button.interactable = !Build.isDemo && IsUnlocked();
      tooltipTrigger.enabled = !button.interactable;
    }

    /// <summary>
    /// The demo text takes precedence, matching the order of the checks in VerifyButton.
    /// </summary>
    string GetTooltipDesc() => GetText(Build.isDemo ? LockedInDemoText : NotUnlockedText);

    void EditorSetUp()
    {
      this.EnsureComponent(button, out button);
      this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
    }
  }
}
