/*
 * Fills its texts, reward slots and price slots from the request it is shown with. It keeps that
 * request so the buy button can send its upgrade back through the blackboard; the panel does the
 * buying and then shows a new request.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // The upgrade picked on the Citadel's panel: what it grants, its price, and the button that buys it.
  public class CapitalUpgradePreview : WorldMB
  {
    [SerializeField] TMP_Text nameText;
    [SerializeField] TMP_Text structureText;
    [SerializeField] TMP_Text levelText;
    [SerializeField] Button buyButton;
    [SerializeField] GameObject boughtMarker;
    [SerializeField] List<CapitalUpgradeTooltipSlot> rewardsSlots;
    [SerializeField] List<MetaCurrencySlot> priceSlots;

    CapitalUpgradePreviewRequest request;

    void Start() => buyButton.AddCallback(Buy);

    public void Show(CapitalUpgradePreviewRequest request)
    {
      // SetUpRewards, SetUpPrice, SetUpButton and Buy all read the stored request, so it must be
      // set first.
      this.request = request;
      nameText.text = request.upgrade.displayName.Text;
      structureText.text = request.structure.displayName.Text;
      levelText.text = GetText(Texts.UI.CapitalStructureTooltip.LevelText, CapitalService.GetUpgradeLevel(request.upgrade));
      SetUpRewards();
      SetUpPrice();
      SetUpButton();
    }

    void SetUpRewards()
    {
      var index = 0;
      foreach (var reward in request.upgrade.rewards)
        GetOrCreate(rewardsSlots, index++).SetUp(reward);
      HideRest(rewardsSlots, index);
    }

    void SetUpPrice()
    {
      var index = 0;
      foreach (var price in request.upgrade.price)
        GetOrCreate(priceSlots, index++).SetUp(price.ToCurrency());
      HideRest(priceSlots, index);
    }

    void SetUpButton()
    {
      // A bought upgrade shows the marker instead of the button. An unbought one shows the button,
      // which is interactable only when CanBeBought allows this upgrade for this structure.
      var isBought = CapitalService.IsUnlocked(request.upgrade);
      boughtMarker.SetActive(isBought);
      buyButton.SetActive(!isBought);
      buyButton.interactable = CapitalService.CanBeBought(request.structure, request.upgrade);
    }

    /// <summary>
    /// This only requests the purchase. CapitalUpgradePanel.TryToBuy checks it again, so a stale
    /// click on an upgrade that is already bought only plays the failure sound.
    /// </summary>
    void Buy() => WorldBlackboardService.CapitalUpgradeRequested.OnNext(request.upgrade);

    void EditorSetUp()
    {
      this.EnsureComponent(nameText, out nameText, "Name");
      this.EnsureComponent(structureText, out structureText, "Structure");
      this.EnsureComponent(levelText, out levelText, "Level");
      this.EnsureComponent(buyButton, out buyButton, "BuyButton");
      this.EnsureComponent(boughtMarker, out boughtMarker, "Bought");
      this.EnsureArray(rewardsSlots, out rewardsSlots, "Rewards");
      this.EnsureArray(priceSlots, out priceSlots, "Price");
    }
  }
}
