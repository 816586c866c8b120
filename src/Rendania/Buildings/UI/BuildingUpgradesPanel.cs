/*
 * Lets the player choose a perk on one of a building's upgrade levels, pick one good from each
 * required goods set, and buy the upgrade. SetUp fills one level row for every level model after
 * the first. A perk click stores the picked perk and its level row, then lists that level's goods
 * sets, each showing the good chosen for it in goodsIndexesCache. Update sizes the layout for
 * whether an upgrade is still possible, enables the button when the building accepts the chosen
 * perk and goods, and highlights each set by storage availability. Upgrading rebuilds the whole
 * panel, which drops the pick.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityExtensions;

namespace Rendania.Buildings.UI
{
  public class BuildingUpgradesPanel : GameMB
  {
    [Header("Settings")]
    [SerializeField]
    private float defaultHeightOffset = 260f;
    [SerializeField]
    private float upgradePanelHeight = 175f;
    [SerializeField]
    private ActivationLock activation;
    [SerializeField]
    private TMP_Text header;
    [SerializeField]
    private Button upgradeButton;
    [SerializeField]
    private VerticalLayout levelsLayout;
    [SerializeField]
    private HorizontalLayout goodsLayout;
    [SerializeField]
    private RectTransform levelsParent;
    [SerializeField]
    private GameObject upgradeParent;
    [SerializeField]
    private GameObject maxLevelBlend;
    [SerializeField]
    private GameObject noGoodsText;
    [SerializeField]
    private List<GoodsSetSlot> goods;
    [SerializeField]
    private List<BuildingLevelSlot> levels;
    [SerializeField]
    private List<GoodsSetSlotHighlight> setsHighlights;
    private UpgradableBuilding building;
    private Rendania.Buildings.UI.BuildingPanel parentPanel;
    /// <summary>
    /// Maps a goods set index to the index of the good picked within that set. Sets missing from
    /// the map use their first good.
    /// </summary>
    private Dictionary<int, int> goodsIndexesCache = new Dictionary<int, int>();
    private UpgradePerkSlot currentPerkSlot;
    private BuildingLevelSlot currentLevelSlot;

    private void Start() => upgradeButton.AddCallback(new UnityEngine.Events.UnityAction(UpgradeClicked));

    public void SetUp(UpgradableBuilding building, Rendania.Buildings.UI.BuildingPanel parentPanel)
    {
      this.building = building;
      this.parentPanel = parentPanel;
      ResetPick();
      ResetGoods();
      SetUpHeader();
      SetUpLevels();
      SetUpBlend();
      // Runs right away so the layout and button are correct before the panel is shown.
      Update();
      Show();
    }

    private void Show() => activation.Release(this);

    public void Hide() => activation.Lock(this);

    private void SetUpHeader() => header.text = GetText(building.IsMaxLevelReached() ? "GameUI_UpgradesPanel_RequirementsHeader_Max" : "GameUI_UpgradesPanel_RequirementsHeader_Next");

    private void SetUpLevels()
    {
      BuildingLevelModel[] levels = building.UpgradableModel.levels;
      int index = 0;
      // The loop starts at 1, so the model at index 0 gets no row; a levels array of length 4
      // yields rows for levels 1 to 3.
      for (int level = 1; level < levels.Length; ++level)
        this.GetOrCreate<BuildingLevelSlot>(this.levels, index++).SetUp(building, levels[level], level, OnPerkSlotClicked);
      this.HideRest<BuildingLevelSlot>(this.levels, index);
    }

    private void ResetPick()
    {
      currentPerkSlot = null;
      currentLevelSlot = null;
      goodsIndexesCache.Clear();
    }

    private void OnPerkSlotClicked(UpgradePerkSlot perkSlot, BuildingLevelSlot levelSlot)
    {
      // Good choices belong to one level's requirements, so they are kept only while the player
      // picks perks within the same level row.
      if (currentLevelSlot != levelSlot)
        goodsIndexesCache.Clear();
      currentPerkSlot = perkSlot;
      currentLevelSlot = levelSlot;
      SetUpGoods();
      SwitchNoGoodsText(false);
      Update();
    }

    private void SetUpGoods()
    {
      GoodsSet[] requiredGoods = currentLevelSlot.Model.requiredGoods;
      int index = 0;
      foreach (GoodsSet set in requiredGoods)
        this.GetOrCreate<GoodsSetSlot>(goods, index).SetUpActive(set, set.goods[GetGoodIndexPickedAt(index)].ToGood(), index++, null, OnGoodChanged);
      this.HideRest<GoodsSetSlot>(goods, index);
      goodsLayout.Rebuild<GoodsSetSlot>(goods);
    }

    private void ResetGoods()
    {
      this.HideRest<GoodsSetSlot>(goods, 0);
      // The hint text stays on until a perk is picked.
      SwitchNoGoodsText(true);
    }

    /// <summary>
    /// Unity also calls this private Update every frame while the component is enabled, so the
    /// button and highlights follow storage changes between clicks.
    /// </summary>
    private void Update()
    {
      UpdateContent();
      UpdateButton();
      UpdateGoodsHighlights();
    }

    private void UpdateContent()
    {
      // The upgrade section is shown only for finished buildings that are below max level.
      bool upgradable = building.BuildingState.finished && !building.IsMaxLevelReached();
      // Compared before SetActive, so it records whether the section's visibility is about to
      // change.
      bool unchanged = upgradable == upgradeParent.activeSelf;
      upgradeParent.SetActive(upgradable);
      // With the default settings, an upgradable building gets a bottom of 175 and a resize offset
      // of 260; otherwise it gets a bottom of 0 and an offset of 85.
      levelsParent.SetBottom(upgradable ? upgradePanelHeight : 0.0f);
      levelsLayout.SetResizeOffset(upgradable ? defaultHeightOffset : defaultHeightOffset - upgradePanelHeight);
      levelsLayout.Rebuild<BuildingLevelSlot>(levels);
      // The parent panel redoes its layouts only when the upgrade section appears or disappears,
      // not on every Update.
      if (unchanged)
        return;
      parentPanel.UpdateLayouts();
    }

    /// <summary>
    /// The button stays disabled until a perk is picked. CanUpgrade receives GetGoodPickedAt so it
    /// can look up the chosen good for each set index.
    /// </summary>
    private void UpdateButton() => upgradeButton.interactable = (currentPerkSlot != null && building.CanUpgrade(currentLevelSlot.Level, currentPerkSlot.UpgradeIndex, GetGoodPickedAt));

    private void UpdateGoodsHighlights()
    {
      // Without a picked perk there is no level row, so the highlights are left as they are.
      if (currentPerkSlot == null)
        return;
      GoodsSet[] requiredGoods = currentLevelSlot.Model.requiredGoods;
      int index = 0;
      foreach (GoodsSet requiredGood in requiredGoods)
        this.GetOrCreate<GoodsSetSlotHighlight>(setsHighlights, index).SetUp(requiredGood.goods.Length, HasEnoughGoodsFor(index++));
      this.HideRest<GoodsSetSlotHighlight>(setsHighlights, index);
    }

    private void UpgradeClicked()
    {
      // This runs only when the button is interactable, which requires a picked perk. The SetUp
      // that follows clears the pick and the goods choices.
      building.Upgrade(currentLevelSlot.Level, currentPerkSlot.UpgradeIndex, GetGoodPickedAt);
      SetUp(building, parentPanel);
    }

    private void SetUpBlend() => maxLevelBlend.SetActive(building.IsMaxLevelReached());

    private void SwitchNoGoodsText(bool isOn) => noGoodsText.SetActive(isOn);

    private void OnGoodChanged(int setIndex, int goodIndex)
    {
      // Picking the third good of set 1 stores {1: 2}, and the redraw shows it while the other
      // sets stay at their first good.
      goodsIndexesCache[setIndex] = goodIndex;
      SetUpGoods();
    }

    private Good GetGoodPickedAt(int setIndex) => currentLevelSlot.Model.requiredGoods[setIndex].goods[GetGoodIndexPickedAt(setIndex)].ToGood();

    private int GetGoodIndexPickedAt(int setIndex) => !goodsIndexesCache.ContainsKey(setIndex) ? 0 : goodsIndexesCache[setIndex];

    /// <summary>
    /// Checks the main storage for the good currently picked in that set.
    /// </summary>
    private bool HasEnoughGoodsFor(int setIndex) => GameMB.StorageService.Main.IsAvailable(GetGoodPickedAt(setIndex));

    private void EditorSetUp()
    {
      this.EnsureComponent<ActivationLock>(activation, out activation);
      this.EnsureComponent<TMP_Text>(header, out header, "Upgrade/Header");
      this.EnsureComponent<Button>(upgradeButton, out upgradeButton, "Upgrade/Button");
      EnsureComponent(maxLevelBlend, out maxLevelBlend, "Upgrade/MaxLevelBlend");
      EnsureComponent(noGoodsText, out noGoodsText, "Upgrade/Goods/PickText");
      this.EnsureComponent<HorizontalLayout>(goodsLayout, out goodsLayout, "Upgrade/Goods/Slots");
      EnsureComponent(upgradeParent, out upgradeParent, "Upgrade");
      this.EnsureComponent<RectTransform>(levelsParent, out levelsParent, "Levels");
      this.EnsureComponent<VerticalLayout>(levelsLayout, out levelsLayout, "Levels");
      this.EnsureArray<GoodsSetSlot>(goods, out goods);
      this.EnsureArray<BuildingLevelSlot>(levels, out levels);
      this.EnsureArray<GoodsSetSlotHighlight>(setsHighlights, out setsHighlights);
    }
  }
}
