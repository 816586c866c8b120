using UniRx;

namespace Rendania.WorldMap.UI
{
  // Opens the custom game's settings once they are unlocked in the Capital; until then its tooltip tells why it is locked.
  public class CustomGameButton : UnlockablePopupButton
  {
    protected override Subject<bool> PopupRequested => WorldBlackboardService.CustomGamePopupRequested;
    protected override string LockedInDemoText => Texts.UI.CustomGamePopupTexts.LockedInDemo;
    protected override string NotUnlockedText => Texts.UI.CustomGamePopupTexts.NotUnlocked;

    /// <summary>
    /// The custom game counts as unlocked once the meta perks enable it.
    /// </summary>
    protected override bool IsUnlocked() => MetaPerksService.IsCustomGameEnabled();
  }
}
