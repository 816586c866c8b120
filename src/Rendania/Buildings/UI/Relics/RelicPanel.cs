/*
 * Building panel for relic investigations. It shows one relic's progress, effects, rewards and
 * storage, starts or cancels the investigation, and explains what blocks a start. Show must run
 * first: it sets current, which Model, State and every check below read, then configures each
 * sub-panel and calls OnUpdate. OnUpdate refreshes the buttons and worker slots. Start blockers
 * are checked in one priority order for the button text, the tooltip and the blink highlight:
 * forced goods, workers, order, instant goods, reward pick. When the resolved event fires for the
 * shown relic, the rewards and storage views are rebuilt.
 */
using System.Collections.Generic;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Relics
{
  public class RelicPanel : BuildingPanel
  {
    /// <summary>
    /// Static reference assigned in Awake; it holds whichever RelicPanel instance ran Awake last.
    /// </summary>
    public static RelicPanel Instance;

    [Header("Relic Refs")]
    [SerializeField] private RelicProgressPanel progress;
    [SerializeField] private RelicEffectsPanel effects;
    [SerializeField] private RelicRewardsPanel rewards;
    [SerializeField] private TMP_Text label;
    [SerializeField] private Button startButton;
    [SerializeField] private Button cancelButton;
    [SerializeField] private TMP_Text startButtonText;
    [SerializeField] private SimpleTooltipRemoteTrigger buttonTooltipTrigger;
    [SerializeField] private SimpleBuildingStoragePanel storagePanel;
    [SerializeField] private UIBlink rewardsBlinkAnimator;
    [SerializeField] private UIBlink workersBlinkAnimator;
    [SerializeField] private UIBlink ordersBlinkAnimator;
    [SerializeField] private UIBlink goodsBlinkAnimator;

    [SerializeField] private List<RelicProductionSlot> productionSlots;
    Relic current;

    /// <summary>
    /// Shorthands that dereference current, so they are only usable after Show has assigned a
    /// relic.
    /// </summary>
    private RelicModel Model => current.model;
    private RelicState State => current.state;

    protected void Awake()
    {
      Instance = this;
    }

    protected override void Start()
    {
      base.Start();
      StartButtons();
      StartTooltipTriggers();
      PrepareForEvents();
    }

    private void StartTooltipTriggers()
    {
      buttonTooltipTrigger.SetUp(GetButtonTooltipDesc);
    }

    private void StartButtons()
    {
      startButton.onClick.AddListener(StartClicked);
      cancelButton.onClick.AddListener(CancelClicked);
    }

    private void PrepareForEvents()
    {
      // Only resolve events for the relic currently shown are handled; AddTo(this) disposes the
      // subscription when this component is destroyed.
      GameMB.GameBlackboardService.OnRelicResolved.WhenActive(GetContent())
        .Where(r => r == current)
        .Subscribe(_ => OnRelicResolved())
        .AddTo(this);
    }

    public void Show(Relic relic)
    {
      SetUpBuilding(relic);
      // Assigned before the sub-panel setups below, because each of them reads current directly or
      // through Model and State.
      current = relic;
      SetUpEffects();
      SetUpProgress();
      SetUpRewards();
      SetUpStorage();
      SetUpLabel();
      SetAsSeen();
      OnUpdate();
    }

    private void SetUpEffects()
    {
      // Hidden when the relic has neither effect tiers nor active effects, or when its
      // investigation is already finished.
      if (!HasAnyEffect() || current.IsInvestigationFinished())
        effects.SetActive(false);
      else
        effects.SetUp(current);
    }

    private void SetUpRewards()
    {
      if (!HasAnyReward() || IsInvestigationFinished())
        rewards.SetActive(false);
      else
        rewards.SetUp(current, UpdateStartButton);
    }

    private void SetUpStorage()
    {
      // Storage is the inverse of rewards: it is shown only after the investigation finishes,
      // listing state.rewards.
      if (!IsInvestigationFinished())
        storagePanel.SetActive(false);
      else
        storagePanel.SetUp(current.state.rewards);
    }

    private void SetUpProgress() => progress.SetUp(current);

    private void SetUpLabel() => label.text = Model.label.ToString();

    protected override void OnUpdate()
    {
      UpdateStartButton();
      UpdateCancelButton();
      UpdateProductionSlots();
    }

    private void UpdateStartButton()
    {
      // Once the investigation has started the start button is hidden, leaving the cancel button
      // when CanCancel allows it.
      startButton.SetActive(!current.IsInvestigationStarted());
      startButtonText.text = GetText(GetStartButtonKey());

      // The tooltip trigger is enabled only while a start is blocked; GetButtonTooltipDesc returns
      // null when nothing blocks.
      buttonTooltipTrigger.enabled = !CanStartInvestigation();
    }

    private void UpdateCancelButton()
    {
      cancelButton.SetActive(current.CanCancel());
    }

    /// <summary>
    /// The first matching blocker wins: with no workers and no reward picked, the NoWorker key is
    /// returned. The model's own button text applies only when nothing blocks and
    /// overridePanelButton is set.
    /// </summary>
    private string GetStartButtonKey()
    {
      if (AreForcedGoodsBlocking())
        return "GameUI_NoGoodsIconTooltip_Relic_Header";

      if (NoWorkersAssigned())
        return "GameUI_RelicPanel_ButtonText_NoWorker";

      if (IsOrderBlocking())
        return "GameUI_RelicPanel_ButtonText_NoOrder";

      if (AreInstantGoodsBlocking())
        return "GameUI_RelicPanel_ButtonText_NoGoods";

      if (!IsAnyRewardPicked())
        return "GameUI_RelicPanel_ButtonText_NoReward";

      if (!current.model.overridePanelButton)
        return "GameUI_RelicPanel_ButtonText_Default";

      return current.model.panelButtonText.key;
    }

    private string GetButtonTooltipDesc()
    {
      if (AreForcedGoodsBlocking())
        return GetText("GameUI_NoGoodsIconTooltip_Relic_Desc");

      if (NoWorkersAssigned())
        return GetText("GameUI_RelicPanel_ButtonText_Tooltip_NoWorker");

      if (IsOrderBlocking())
        return GetText("GameUI_RelicPanel_ButtonText_Tooltip_NoOrder");

      if (AreInstantGoodsBlocking())
        return GetText("GameUI_RelicPanel_ButtonText_Tooltip_NoGoods");

      if (!IsAnyRewardPicked())
        return GetText("GameUI_RelicPanel_ButtonText_Tooltip_NoReward");

      return null;
    }

    /// <summary>
    /// Blinks only the element of the highest-priority blocker; forced and instant goods share the
    /// goods blink animator.
    /// </summary>
    private void HighlightBlockingElement()
    {
      if (AreForcedGoodsBlocking()) {
        goodsBlinkAnimator.Blink();
        return;
      }
      if (NoWorkersAssigned()) {
        workersBlinkAnimator.Blink();
        return;
      }
      if (IsOrderBlocking()) {
        ordersBlinkAnimator.Blink();
        return;
      }
      if (AreInstantGoodsBlocking()) {
        goodsBlinkAnimator.Blink();
        return;
      }
      if (!IsAnyRewardPicked()) {
        rewardsBlinkAnimator.Blink();
        return;
      }
    }

    private void UpdateProductionSlots()
    {
      // Indexes productionSlots by worker position, so the list must hold at least
      // State.workers.Length slots.
      for (int i = 0; i < State.workers.Length; i++) {
        productionSlots[i].UpdateSlot(GetWorkerForId(State.workers[i]));
      }
    }

    private Scout GetWorkerForId(int id)
    {
      // An id of zero or below marks an empty worker position, and its slot is updated with null.
      if (id <= 0)
        return null;
      return GameMB.VillagersService.GetVillager(id).GetRole<Scout>();
    }

    private bool NoWorkersAssigned()
    {
      // Relics without any workplace never report missing workers, because they have no worker
      // positions to fill.
      if (!current.HasAnyWorkplace())
        return false;
      return current.CountWorkers() == 0;
    }

    private bool IsAnyRewardPicked()
    {
      // A model with no reward sets never blocks on reward choice.
      return Model.rewardsSets.Length == 0 || current.AnySetPicked();
    }

    private bool CanStartInvestigation()
    {
      // The debug mode bypasses every blocker. The checks below return the same result in any
      // order, although this order differs from the display order.
      if (DebugModes.Relics)
        return true;

      if (AreForcedGoodsBlocking())
        return false;

      if (NoWorkersAssigned())
        return false;

      if (!IsAnyRewardPicked())
        return false;

      if (IsOrderBlocking())
        return false;

      if (AreInstantGoodsBlocking())
        return false;

      return true;
    }

    private void CancelClicked()
    {
      // Cancel is only reachable through a visible cancel button, which UpdateCancelButton shows
      // only when CanCancel is true.
      Assert.IsTrue(current.CanCancel());

      current.Cancel();
      // Cancelling changes the investigation state, so the rewards, progress and buttons are
      // rebuilt before the stop sound plays.
      SetUpRewards();
      SetUpProgress();
      OnUpdate();
      PlayInvestigationStoppedSound();
    }

    private void StartClicked()
    {
      // A blocked start blinks the first blocking element and plays the failed click sound instead
      // of starting.
      if (!CanStartInvestigation())
      {
        HighlightBlockingElement();
        PlayFailedClickSound();

        return;
      }

      current.StartInvestigation();
      SetUpRewards();
      SetUpProgress();
      UpdateStartButton();
      PlayRegularClickSound();
      PlayInvestigationStartedSound();
    }

    private bool HasAnyEffect()
    {
      // The effects panel has content if the relic has either dynamic tiers or plain active
      // effects.
      return Model.effectsTiers.Length > 0 || Model.activeEffects.Length > 0;
    }

    private bool HasAnyReward()
    {
      return Model.rewardsTiers.Length > 0 || Model.rewardsSets.Length > 0;
    }

    private bool IsOrderBlocking()
    {
      if (!current.HasOrder())
        return false;
      // An order blocks only when the relic has one and the orders service reports it cannot be
      // completed yet.
      if (GameMB.OrdersService.CanComplete(
        State.order,
        Model.orderModel)) return false;

      return true;
    }

    private bool AreInstantGoodsBlocking()
    {
      // Instant goods apply only to relics with no workplace that require goods; each required
      // set's picked good must be available in main storage, and the first missing one blocks.
      if (current.HasAnyWorkplace())
        return false;
      if (!current.model.requrieGoods)
        return false;

      foreach (GoodsSet set in current.Difficulty.RequriedGoods)
      {
        if (!GameMB.StorageService.Main.IsAvailable(current.GetPickedGoodAt(set)))
          return true;
      }

      return false;
    }

    private bool AreForcedGoodsBlocking()
    {
      // Forced requirements check the same picked goods as instant goods, but regardless of
      // workplaces or requrieGoods.
      if (!current.model.forceRequirements)
        return false;

      foreach (GoodsSet set in current.Difficulty.RequriedGoods)
      {
        if (!GameMB.StorageService.Main.IsAvailable(current.GetPickedGoodAt(set)))
          return true;
      }

      return false;
    }

    private bool IsInvestigationFinished()
    {
      return current.IsInvestigationFinished();
    }

    private void SetAsSeen()
    {
      // Showing the panel marks the relic as seen in its saved state.
      current.state.seen = true;
    }

    private void PlayInvestigationStartedSound()
    {
      PlayRegularStartedSound();
      PlayWorkingEffectSound();
    }

    private void PlayRegularStartedSound()
    {
      // The null-conditional passes null to PlaySoundEffect when the model has no start sound.
      MB.SoundsManager.PlaySoundEffect(Model.investigationStartSound?.GetNext());
    }

    private void PlayWorkingEffectSound()
    {
      if (!Model.HasWorkingEffects)
        return;

      MB.SoundsManager.PlaySoundEffect(MB.Sounds.RelicStartWithWorkingEffects);
    }

    private void PlayInvestigationStoppedSound()
    {
      // The stop sound exists only for relics with working effects, matching the extra start
      // sound.
      if (!Model.HasWorkingEffects)
        return;

      MB.SoundsManager.PlaySoundEffect(MB.Sounds.RelicStopWithWorkingEffects);
    }

    private void OnRelicResolved()
    {
      // After a resolve, the rewards panel hides once the investigation counts as finished, and
      // storage shows the resulting rewards.
      SetUpRewards();
      SetUpStorage();
    }

    private GameObject GetContent() => content;

    protected override void EditorSetUp()
    {
      base.EditorSetUp();

      this.EnsureComponent(progress, out progress, "Content/ProgressPanel");
      this.EnsureComponent(effects, out effects, "Content/EffectsPanel");
      this.EnsureComponent(rewards, out rewards, "Content/RewardsPanel");
      this.EnsureComponent(label, out label, "Content/MainPanel/Label");
      this.EnsureComponent(startButton, out startButton, "Content/Start");
      this.EnsureComponent(cancelButton, out cancelButton, "Content/Cancel");
      this.EnsureComponent(startButtonText, out startButtonText, "Content/Start/Text");
      this.EnsureComponent(buttonTooltipTrigger, out buttonTooltipTrigger, "Content/Start");
      this.EnsureComponent(storagePanel, out storagePanel, "Content/Storage");
      this.EnsureComponent(rewardsBlinkAnimator, out rewardsBlinkAnimator, "Content/RewardsPanel/Blink");
      this.EnsureComponent(workersBlinkAnimator, out workersBlinkAnimator, "Content/WorkersPanel/Slots/Blink");
      this.EnsureComponent(goodsBlinkAnimator, out goodsBlinkAnimator, "Content/ProgressPanel/Slots/Blink");
      this.EnsureComponent(ordersBlinkAnimator, out ordersBlinkAnimator, "Content/ProgressPanel/Order/Blink");

      this.EnsureArray(productionSlots, out productionSlots);
    }
  }
}
