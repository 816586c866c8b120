using UniRx;

namespace Rendania.WorldMap.UI
{
  // Opens today's challenge once it is unlocked in the Capital; until then its tooltip tells why it is locked.
  public class DailyChallengeButton : UnlockablePopupButton
  {
    protected override Subject<bool> PopupRequested => WorldBlackboardService.DailyChallengePopupRequested;
    protected override string LockedInDemoText => Texts.UI.DailyChallengePopupTexts.LockedInDemo;
    protected override string NotUnlockedText => Texts.UI.DailyChallengePopupTexts.NotUnlocked;

    /// <summary>
    /// The daily challenge counts as unlocked once the meta perks enable it.
    /// </summary>
    protected override bool IsUnlocked() => MetaPerksService.IsDailyChallengeEnabled();
  }
}
