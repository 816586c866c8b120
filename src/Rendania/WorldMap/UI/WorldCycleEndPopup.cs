/*
 * Popup that opens when the world blackboard signals a cycle end. It lists the capital upgrades
 * unlocked this cycle, fills the level panel, and adapts its text and layout to whether factions
 * are enabled. Confirming publishes a cycle-end animation request and then closes. Every close
 * publishes a popup-closed event before the base hide runs. The settings fields at the bottom hold
 * the width and x position used when factions are on.
 */
#nullable disable
using UniRx;
namespace Rendania.WorldMap.UI {
  public class WorldCycleEndPopup : Rendania.View.Popups.Popup, IWorldObject, IObject {
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button closeButton;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button confirmButton;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text desc;
    [UnityEngine.SerializeField]
    private WorldCycleEndLevelPanel levelPanel;
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<CycleEndUpgradeSlot> slots;
    [UnityEngine.HeaderAttribute("Manual Refs")]
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject[] factionElementsToHide;
    [UnityEngine.SerializeField]
    private UnityEngine.RectTransform[] elementsToMove;
    [UnityEngine.SerializeField]
    private float elementsNoFactionsXPos;
    protected override void Start() {
      base.Start();
      StartButtons();
      PrepareForEvents();
    }
    private void StartButtons() {
      confirmButton.OnClickAsObservable().Subscribe(Confirm).AddTo(this);
      closeButton.OnClickAsObservable().Subscribe(Hide).AddTo(this);
    }
    /// <summary>
    /// AddTo ties the subscription to this object, so Show runs each time the event fires while the
    /// popup exists.
    /// </summary>
    private void PrepareForEvents() => this.GetWorldBlackboardService().CycleEndRequested.Subscribe(Show).AddTo(this);
    /// <summary>
    /// Content is rebuilt on every show, so a later cycle end reflects the new upgrade list and
    /// faction state.
    /// </summary>
    private void Show() {
      SetUpSlots();
      SetUpLevelPanel();
      SetUpDesc(AreFactionsEnabled());
      SetUpFactionsElements(AreFactionsEnabled());
      AnimateShow();
    }
    private void SetUpLevelPanel() => levelPanel.SetUp();
    private void SetUpSlots() {
      var index = 0;
      // Slots are reused by index. Three unlocked keys fill slots 0 to 2, and HideRest then
      // receives 3.
      foreach (string key in MB.MetaStateService.Capital.currentCycleUnlockedUpgrades)
        this.GetOrCreate<CycleEndUpgradeSlot>(slots, index++).SetUp(MB.Settings.GetCapitalUpgrade(key));
      this.HideRest<CycleEndUpgradeSlot>(slots, index);
    }
    protected override UnityEngine.GameObject GetMainParent() => content.gameObject;
    /// <summary>
    /// The animation request is published before Hide, so listeners see it ahead of
    /// CycleEndPopupClosed.
    /// </summary>
    private void Confirm() {
      this.GetWorldBlackboardService().CycleEndAnimationRequested.OnNext(UniRx.Unit.Default);
      Hide();
    }
    /// <summary>
    /// Because this overrides the base hide, the close button, Confirm and any other caller all
    /// publish the closed event.
    /// </summary>
    public override void Hide() {
      this.GetWorldBlackboardService().CycleEndPopupClosed.OnNext(UniRx.Unit.Default);
      base.Hide();
    }
    /// <summary>
    /// With factions off, the listed objects are deactivated, moved elements take
    /// elementsNoFactionsXPos and the content gets noFactionsWidth. With factions on, the default
    /// values are restored, so repeated shows can switch either way.
    /// </summary>
    private void SetUpFactionsElements(bool factionsEnabled) {
      foreach (UnityEngine.GameObject gameObject in factionElementsToHide)
        gameObject.SetActive(factionsEnabled);
      foreach (UnityEngine.RectTransform rectTransform in elementsToMove)
        rectTransform.SetAnchoredX(factionsEnabled ? elementsDefaultXPos : elementsNoFactionsXPos);
      content.SetWidth(factionsEnabled ? defaultWidth : noFactionsWidth);
    }
    private void SetUpDesc(bool factionsEnabled) => desc.text = GetText(factionsEnabled ? "WorldUI_CycleEnd_Description" : "WorldUI_CycleEnd_Description_Short");
    private bool AreFactionsEnabled() => MB.MetaPerksService.AreFactionsEnabled();
    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent<UnityEngine.UI.Button>(confirmButton, out confirmButton, "Content/Confirm", 0);
      this.EnsureComponent<TMPro.TMP_Text>(desc, out desc, "Content/Desc", 0);
      this.EnsureComponent<UnityEngine.UI.Button>(closeButton, out closeButton, "Content/CloseButton", 0);
      this.EnsureComponent<WorldCycleEndLevelPanel>(levelPanel, out levelPanel, "Content/ExpPanel", 0);
      this.EnsureArray<CycleEndUpgradeSlot>(slots, out slots, null, 0);
    }
    private void EditorTestDefault() {
      SetUpDesc(true);
      SetUpFactionsElements(true);
    }
    private void EditorTestNoFactions() {
      SetUpDesc(false);
      SetUpFactionsElements(false);
    }
    [UnityEngine.HeaderAttribute("Settings")]
    [UnityEngine.SerializeField]
    private float defaultWidth = 1500f;
    [UnityEngine.SerializeField]
    private float noFactionsWidth = 1500f;
    [UnityEngine.SerializeField]
    private float elementsDefaultXPos = 447f;
  }
}
