/*
 * Opens when the blackboard's wildcard request fires and fills slots in order, one per option from
 * ReputationRewardsService, then hides the slots past that count. Each pick goes to the rewards
 * service. The popup then refills from a fresh options list while EffectsService reports picks
 * left, and closes otherwise.
 */
using System.Collections.Generic;
using Rendania.Buildings;
using Rendania.Buildings.UI;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Reputation {
  // A wildcard pick: any blueprint still available can be unlocked, one for each wildcard left.
  public class WildcardPopup : Popup {
    [SerializeField] Button closeButton;
    [SerializeField] List<BuildingSlot> slots;

    protected override void Start() {
      base.Start();
      closeButton.AddCallback(Hide);
      GameBlackboardService.WildcardPopupRequested.Subscribe(_ => Show()).AddTo(this);
    }

    void Show() {
      SetUpSlots();
      AnimateShow();
    }

    void SetUpSlots() {
      var index = 0;
      foreach (var building in ReputationRewardsService.GetWildcardOptions())
        slots.GetOrCreate(index++).SetUp(building, Pick);
      slots.HideRest(index);
    }

    void Pick(BuildingModel building) {
      ReputationRewardsService.WildcardPicked(building);
      if (EffectsService.GetWildcardPicksLeft() > 0)
        SetUpSlots();
      else
        Hide();
    }

    protected override GameObject GetMainParent() => content.gameObject;
  }
}
