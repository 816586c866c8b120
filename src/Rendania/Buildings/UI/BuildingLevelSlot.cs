/*
 * Shows one upgrade level of a building as a header with the level number and one perk slot per
 * option of the level model. The slots come from a reusable list, and any surplus slots are
 * hidden. A perk slot is interactable only on the level that follows the building's current one,
 * and it is colored when it is interactable or already bought. Clicking a slot marks it as picked,
 * unpicks the previous one and reports both the perk slot and this row to the callback given to
 * SetUp.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using TMPro;
using UnityEngine;

namespace Rendania.Buildings.UI
{
  public class BuildingLevelSlot : GameMB, Rendania.View.ISlot, IMB
  {
    [SerializeField]
    private TMP_Text header;
    [SerializeField]
    private HorizontalLayout layout;
    [SerializeField]
    private List<UpgradePerkSlot> slots;
    private UpgradableBuilding building;
    private BuildingLevelModel model;
    private int level;
    private Action<UpgradePerkSlot, BuildingLevelSlot> clickCallback;
    private UpgradePerkSlot current;

    public int Level => level;

    public BuildingLevelModel Model => model;

    public void SetUp(
      UpgradableBuilding building,
      BuildingLevelModel model,
      int level,
      Action<UpgradePerkSlot, BuildingLevelSlot> clickCallback)
    {
      this.building = building;
      this.model = model;
      this.clickCallback = clickCallback;
      this.level = level;
      // Cleared so that the first click after a new SetUp has no earlier slot to unpick.
      current = null;
      SetUpHeader();
      SetUpSlots();
      SetActive(true);
    }

    private void SetUpHeader() => header.text = GetText(Texts.Level, level);

    private void SetUpSlots()
    {
      int index = 0;
      // GetOrCreate reads index before the post-increment, so slot i always receives option i.
      foreach (BuildingPerkModel perk in model.options)
        SetUpSlot(this.GetOrCreate<UpgradePerkSlot>(slots, index), perk, index++);
      layout.Rebuild<UpgradePerkSlot>(slots);
      this.HideRest<UpgradePerkSlot>(slots, index);
    }

    private void SetUpSlot(UpgradePerkSlot slot, BuildingPerkModel perk, int optionIndex)
    {
      slot.SetUp(building, perk, optionIndex, OnPerkSlotClicked);
      slot.SetInteractable(ShouldSlotBeInteractable());
      slot.SetInColor(ShouldSlotBeInColor(optionIndex));
      slot.SetCompleted(ShouldSlotBeCompleted(optionIndex));
    }

    /// <summary>
    /// True only for the level right after the current one. With current level 2, the level-3 row
    /// is interactable and the level-2 and level-4 rows are not.
    /// </summary>
    private bool ShouldSlotBeInteractable() => building.GetCurrentLevel() == level - 1;

    /// <summary>
    /// Options already bought on reached levels keep their color even though they are no longer
    /// interactable.
    /// </summary>
    private bool ShouldSlotBeInColor(int perkIndex) => ShouldSlotBeInteractable() || ShouldSlotBeCompleted(perkIndex);

    private bool ShouldSlotBeCompleted(int perkIndex) => building.IsUpgraded(level, perkIndex);

    private void OnPerkSlotClicked(UpgradePerkSlot slot)
    {
      current?.Unpick();
      current = slot;
      current.Pick();
      clickCallback(slot, this);
    }

    private void EditorSetUp()
    {
      this.EnsureComponent<HorizontalLayout>(layout, out layout);
      this.EnsureComponent<TMP_Text>(header, out header, "Header");
      this.EnsureArray<UpgradePerkSlot>(slots, out slots);
    }
  }
}
