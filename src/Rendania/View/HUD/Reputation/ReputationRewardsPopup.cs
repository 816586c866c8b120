using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Reputation {
  // The blueprints earned with reputation: one of the current pick's options is unlocked for the game, the next pick
  // follows while any is left; once the meta perk allows it, the options can be rerolled for goods.
  public class ReputationRewardsPopup : Popup {
    [SerializeField] Button closeButton;
    [SerializeField] Button rerollButton;
    [SerializeField] GoodSlot rerollPrice;
    [SerializeField] List<BuildingSlot> slots;

    protected override void Start() {
      base.Start();
      closeButton.AddCallback(Hide);
      rerollButton.AddCallback(Reroll);
      // Subscribed only once the game is ready.
      CallWhenGameReady(() => ReputationRewardsService.PickPopupRequested.Subscribe(_ => Show()).AddTo(this));
    }

    void Show() {
      // The current options are validated before any slot is built from them.
      ReputationRewardsService.ValidateCurrentOptions();
      SetUpSlots();
      AnimateShow();
    }

    void SetUpSlots() {
      var index = 0;
      foreach (var option in ReputationRewardsService.GetCurrentPicks())
        slots.GetOrCreate(index++).SetUp(Settings.GetBuilding(option.building), Pick);
      slots.HideRest(index);

      rerollPrice.SetUp(ReputationRewardsService.GetRerollPrice());
      // The price and the button appear only when the meta perk enables rerolls.
      rerollPrice.SetActive(MetaStateService.Perks.reputationRewardsRerollEnabled);
      rerollButton.SetActive(MetaStateService.Perks.reputationRewardsRerollEnabled);
      // A reroll needs at least one option shown and enough goods for the price.
      rerollButton.interactable = index > 0 && ReputationRewardsService.CanAffordReroll();
    }

    /// <summary>
    /// While rewards are left to collect, the popup stays open with the next pick; the last pick
    /// closes it.
    /// </summary>
    void Pick(BuildingModel building) {
      ReputationRewardsService.RewardPicked(building);
      if (ReputationRewardsService.RewardsToCollect.Value > 0)
        SetUpSlots();
      else
        Hide();
    }

    void Reroll() {
      // The slots are rebuilt so they show the new options and the new price.
      ReputationRewardsService.Reroll();
      SetUpSlots();
    }

    protected override GameObject GetMainParent() => content.gameObject;
  }
}
