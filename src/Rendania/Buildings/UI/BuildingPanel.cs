/*
 * Base panel that shows one building, kept in the static currentBuilding. SetUpBuilding stores the
 * building first and then fills the texts, buttons and sub-panels from it. It also starts watching
 * for the building's removal, plays the show and background sounds, and fires the show event.
 * While the panel is active and has a building, Update refreshes the workers panel and the height
 * each frame, calls the subclass hook and reads the cancel, move and prev/next shortcuts. Hide
 * reverses this: it drops the removal watch, fires the hide event and clears currentBuilding.
 * Start wires the buttons and the mode subscriptions once.
 */
using System;
using Rendania.Model.Sound;
using Rendania.View.HUD;
using TMPro;
using UniRx;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

namespace Rendania.Buildings.UI
{
  public abstract class BuildingPanel : PreviewPanel
  {
    [SerializeField] TMP_Text nameText;
    [SerializeField] TMP_Text descText;
    [SerializeField] TMP_Text amountText;
    [SerializeField] TMP_Text specializationText;
    [SerializeField] Button moveButton;
    [SerializeField] Button nextButton;
    [SerializeField] Button prevButton;
    [SerializeField] SimpleTooltipRemoteTrigger moveButtonTrigger;
    [SerializeField] BuildingEffectsPanel effectsPanel;
    [SerializeField] BuildingConstructionPanel constructionPanel;
    [SerializeField] BuildingWorkersPanel workersPanel;
    [SerializeField] List<SpecializationIcon> specializationIcons;
    [SerializeField] LayoutGroup[] layoutGroups;
    [Header("Optional Building Elements")]
    [SerializeField] BuildingUpgradesPanel upgradesPanel;

    /// <summary>
    /// Static, so every BuildingPanel instance reads the same building. It is null while no panel
    /// is shown, and the background sound's stop check compares against it.
    /// </summary>
    public static Building currentBuilding;

    /// <summary>
    /// Removal subscription for the building being shown. It is replaced on each SetUpBuilding and
    /// disposed in Hide.
    /// </summary>
    IDisposable buildingRemovedRoutine;

    protected abstract void OnUpdate();

    protected override void Start()
    {
      base.Start();
      StartButtons();
      StartTriggers();
      PrepareForConflictingModes();
      PrepareMoveMode();
    }

    protected void SetUpBuilding(Building building)
    {
      SetUp();
      // Assigned after the base SetUp and before every later step, because all of those steps read
      // currentBuilding.
      currentBuilding = building;
      SetUpTexts();
      SetUpMoveButton();
      SetUpUpgradesPanel();
      SetUpEffectsPanel();
      SetUpConstructionPanel();
      SetUpWorkersPanel();
      SetUpSpecializations();
      SetUpMovingBetweenButtons();
      WatchForBuildingRemoval();
      AdjustMode();
      PlayShowSound();
      PlayBackgroundSound();
      UpdateLayouts();
      FireShowEvents();
    }

    /// <summary>
    /// Skipping the value the property holds at subscribe time keeps the panel from reacting to it
    /// straight away, so only a later change hides the panel.
    /// </summary>
    void WatchForBuildingRemoval() =>
      buildingRemovedRoutine = currentBuilding.IsRemoved.SkipLatestValueOnSubscribe().Subscribe(Hide);

    void AdjustMode() => ModeService.BuildingPanelShown();

    void SetUpUpgradesPanel()
    {
      if (!upgradesPanel) return;
      // The cast runs only when HasUpgrades is true, so the upgrades panel gets the building as
      // UpgradableBuilding.
      if (!currentBuilding.HasUpgrades) upgradesPanel.Hide();
      else upgradesPanel.SetUp(currentBuilding as UpgradableBuilding, this);
    }

    void SetUpEffectsPanel() => effectsPanel?.SetUp(currentBuilding);

    void SetUpConstructionPanel() => constructionPanel?.SetUp(currentBuilding);

    void SetUpWorkersPanel()
    {
      // Only production buildings set up the workers panel. UpdateWorkersPanel still decides each
      // frame whether it is shown.
      if (currentBuilding is ProductionBuilding productionBuilding)
        workersPanel?.SetUp(productionBuilding);
    }

    void SetUpSpecializations()
    {
      int index = 0;
      // Visible tags fill the icons in order. For example, with tags visible, hidden, visible,
      // icons 0 and 1 are used and index ends at 2. The parent of the specialization text is shown
      // only when index is above 0.
      foreach (BuildingTagModel tag in currentBuilding.BuildingModel.tags)
      {
        if (!tag.visible) continue;
        GetOrCreate(specializationIcons, index++).SetUp(tag);
      }
      HideRest(specializationIcons, index);
      SetUpSpecializationsTextSize();
      specializationText.SetParentActive(index > 0);
    }

    /// <summary>
    /// Resizes the text rect to the preferred size of its current content.
    /// </summary>
    void SetUpSpecializationsTextSize() => specializationText.rectTransform.sizeDelta = specializationText
      .GetPreferredValues();

    public override void Hide()
    {
      // The removal watch is disposed first, and the hide event fires before currentBuilding is
      // cleared, so listeners still receive the building.
      buildingRemovedRoutine?.Dispose();
      workersPanel?.Hide();
      FireHideEvents();
      currentBuilding = null;
      base.Hide();
    }

    void SetUpTexts()
    {
      nameText.text = currentBuilding.BuildingModel.displayName.Text;
      descText.text = currentBuilding.BuildingModel.Description;
    }

    void PrepareMoveMode() =>
      ModeService.BuildingMovingMode.Subscribe(isOn =>
      {
        moveButton.interactable = !isOn;
      }).AddTo(this);

    void SetUpMoveButton() => moveButton.SetActive(ConstructionService.CanBeMoved(currentBuilding));

    void MoveBuilding()
    {
      // When the move cannot be paid for, only the failure sound plays and nothing moves.
      if (!ConstructionService.CanAffordMove(currentBuilding))
      {
        PlayFailedClickSound();
        return;
      }
      PlayRegularClickSound();
      new BuildingMover().MoveBuilding(currentBuilding);
    }

    void Update()
    {
      // The per-frame work needs a shown building and an active panel.
      if (!IsActive() || currentBuilding == null) return;
      UpdateWorkersPanel();
      UpdatePosition();
      OnUpdate();
      UpdateInput();
    }

    public void UpdateLayouts() => layoutGroups.ForceRebuild();

    void UpdateInput()
    {
      if (MB.InputService.WasCanceled())
      {
        Hide();
        PlayHideSound();
      }

      if (WasMoveShortcutClicked()) MoveBuilding();
      if (WasShowNextClicked()) ShowNext();
      if (WasShowPrevClicked()) ShowPrev();
    }

    bool WasMoveShortcutClicked()
    {
      // The shortcut counts only when the move button is both interactable and visible in the
      // hierarchy, which matches what a click could do.
      if (moveButton.interactable && moveButton.gameObject.activeInHierarchy)
        return MB.InputService.WasTriggered(MB.InputConfig.MoveBuilding, false);
      return false;
    }

    bool WasShowPrevClicked()
    {
      // Prev/next shortcuts also require MovingBetweenLock to be unlocked.
      if (prevButton.interactable && prevButton.gameObject.activeInHierarchy && !ConstructionService.MovingBetweenLock.IsLocked())
        return MB.InputService.WasTriggered(MB.InputConfig.MoveToPrevBuilding, false);
      return false;
    }

    bool WasShowNextClicked()
    {
      if (nextButton.interactable && nextButton.gameObject.activeInHierarchy && !ConstructionService.MovingBetweenLock.IsLocked())
        return MB.InputService.WasTriggered(MB.InputConfig.MoveToNextBuilding, false);
      return false;
    }

    void UpdateWorkersPanel()
    {
      if (!workersPanel) return;
      // Evaluated every frame, so the workers panel appears once it is initialized and the
      // building is finished, and it disappears again if either condition stops holding.
      if (!workersPanel.Initilized() || !currentBuilding.BuildingState.finished) workersPanel.Hide();
      else workersPanel.Show();
    }

    void StartButtons()
    {
      prevButton.AddCallback(ShowPrev);
      nextButton.AddCallback(ShowNext);
      moveButton.AddCallback(MoveBuilding);
    }

    void StartTriggers()
    {
      moveButtonTrigger.SetUp(GetMoveButtonDesc);
    }

    void SetUpMovingBetweenButtons()
    {
      bool canMoveBetween = ConstructionService.CanMoveBetween(currentBuilding.BuildingModel);
      prevButton.SetActive(canMoveBetween);
      nextButton.SetActive(canMoveBetween);
      amountText.SetActive(canMoveBetween);
      if (canMoveBetween)
        amountText.text = $"({ConstructionService.GetShowIndex(currentBuilding)}/{BuildingsService.GetBuildingAmount(currentBuilding.BuildingModel, true)})";
    }

    void ShowNext() => ConstructionService.ShowNext(currentBuilding.BuildingModel.Name, currentBuilding.Id);
    void ShowPrev() => ConstructionService.ShowPrev(currentBuilding.BuildingModel.Name, currentBuilding.Id);

    void PrepareForConflictingModes() =>
      ModeService.FireMode.Where(isOn => isOn).Subscribe(_ => OnOtherModesStart()).AddTo(this);

    void OnOtherModesStart()
    {
      if (currentPreview != null) Hide();
    }

    void PlayShowSound() => MB.SoundsManager.PlaySoundEffect(MB.Sounds.BuildingPanelShow);
    void PlayHideSound() => MB.SoundsManager.PlaySoundEffect(MB.Sounds.BuildingPanelHide);

    void PlayBackgroundSound()
    {
      SoundModel backgroundSound = GetBackgroundSound();
      // The building is captured locally, so the stop check can tell when the panel has moved on
      // to another building.
      Building playedFor = currentBuilding;
      // Plays only when the building has a background sound and is finished.
      if (backgroundSound == null || !playedFor.BuildingState.finished) return;
      MB.SoundsManager.PlayLoopedSoundEffect(backgroundSound, () => ShouldStopBackgroundSound(playedFor));
    }

    /// <summary>
    /// The looped sound stops once the panel is destroyed, no preview is shown, or a different
    /// building is shown.
    /// </summary>
    bool ShouldStopBackgroundSound(Building playedFor) =>
      Destroyed || currentPreview == null || playedFor != currentBuilding;

    void FireShowEvents() => GameMB.GameBlackboardService.OnBuildingPanelShown.OnNext(currentBuilding);
    void FireHideEvents() => GameMB.GameBlackboardService.OnBuildingPanelClosed.OnNext(currentBuilding);
    protected bool ShouldEnableEffectsPanel() => effectsPanel.ShouldBeActive(currentBuilding);

    void UpdatePosition()
    {
      // The panel height follows the content rect height. Approximately skips the assignment when
      // the two already match.
      if (!Mathf.Approximately(RectTransform.sizeDelta.y, content.GetRectTransform().rect.size.y))
        RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, content.GetRectTransform().rect.size.y);
    }

    /// <summary>
    /// The tooltip text is the bound key in parentheses followed by the cost suffix.
    /// </summary>
    string GetMoveButtonDesc() => $"({MB.InputService.GetBindingName(MB.InputConfig.MoveBuilding)}) " +
      GetMovingButtonDescSufix();

    string GetMovingButtonDescSufix()
    {
      // The cases are checked in order: free to move, then cost that cannot be paid, otherwise the
      // normal cost text. The last two include the cost as an icon string.
      if (!HasMovingCost())
        return GetText("GameUI_BuildingPreview_FreeToMoveDesc");
      if (CantAffordToMove())
        return GetText(Texts.UI.BuildingPanelTexts.MoveButton_TooltipCantAffordDesc,
          currentBuilding.BuildingModel.movingCost.ToIconString());
      return GetText(Texts.UI.BuildingPanelTexts.MoveButton_TooltipDesc,
        currentBuilding.BuildingModel.movingCost.ToIconString());
    }

    /// <summary>
    /// Always false when there is no moving cost, so the free case and the cannot-afford case never
    /// overlap.
    /// </summary>
    bool CantAffordToMove() => HasMovingCost() && !ConstructionService.CanAffordMove(currentBuilding);
    bool HasMovingCost() => ConstructionService.HasMovingCost(currentBuilding);
    protected virtual SoundModel GetBackgroundSound() => currentBuilding.BuildingView.PanelBackgroundSound;

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      // Missing references are looked up by their child path under this object.
      this.EnsureComponent(content, out content, "Content");
      this.EnsureComponent(upgradesPanel, out upgradesPanel, "Content/UpgradesPanel");
      this.EnsureComponent(effectsPanel, out effectsPanel, "Content/EffectsPanel");
      this.EnsureComponent(constructionPanel, out constructionPanel, "Content/ConstructionPanel");
      this.EnsureComponent(workersPanel, out workersPanel, "Content/WorkersPanel");
      this.EnsureComponent(nameText, out nameText, "Content/MainPanel/Name");
      this.EnsureComponent(descText, out descText, "Content/MainPanel/DescContainer/Desc");
      this.EnsureComponent(amountText, out amountText, "Content/MainPanel/AmountText");
      this.EnsureComponent(specializationText, out specializationText, "Content/MainPanel/SpecText/Text");
      this.EnsureComponent(moveButton, out moveButton, "Content/MainPanel/MoveButton");
      this.EnsureComponent(nextButton, out nextButton, "Content/MainPanel/NextButton");
      this.EnsureComponent(prevButton, out prevButton, "Content/MainPanel/PrevButton");
      this.EnsureComponent(moveButtonTrigger, out moveButtonTrigger, "Content/MainPanel/MoveButton");
      this.EnsureArray(specializationIcons, out specializationIcons);
      this.EnsureArray(layoutGroups, out layoutGroups);
    }
  }
}
