/*
 * Fills a field's summary from its biome: texts, tree goods, deposit goods, and meta-currency
 * rewards for the field's position at a difficulty. Only the rewards depend on difficulty, so
 * AdjustToDifficulty refreshes just those, using the field kept from SetUp.
 */
using System.Collections.Generic;
using Rendania.Model;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI.FieldPanel {

public class SummaryPanel : WorldMB {

    [SerializeField] TMP_Text descText;
    [SerializeField] TMP_Text soilText;
    [SerializeField] TMP_Text sizeText;
    [SerializeField] List<WorldFieldResourceSlot> foodSlots;
    [SerializeField] List<WorldFieldResourceSlot> resourceSlots;
    [SerializeField] List<MetaCurrencySlot> rewardsSlots;

    WorldField field;

    public void SetUp(WorldField field, DifficultyModel difficulty) {
      this.field = field;
      SetUpTexts();
      SetUpTrees();
      SetUpResources();
      SetUpRewards(difficulty);
    }

    /// <summary>
    /// Must follow SetUp, because it reads the stored field.
    /// </summary>
    public void AdjustToDifficulty(DifficultyModel difficulty) {
      SetUpRewards(difficulty);
    }

    void SetUpTexts() {
      descText.SetText(field.Biome.description.Text);
      soilText.SetText(field.Biome.soilGrade.Text);
      sizeText.SetText(field.Biome.size.Text);
    }

    void SetUpTrees() {
      var i = 0;
      // Tree goods fill the food slots.
      foreach (var good in field.Biome.GetTreesGoods())
        this.GetOrCreate(foodSlots, i++).SetUp(good);
      this.HideRest(foodSlots, i);
    }

    void SetUpResources() {
      var i = 0;
      foreach (var good in field.Biome.GetDepositsGoods())
        this.GetOrCreate(resourceSlots, i++).SetUp(good);
      this.HideRest(resourceSlots, i);
    }

    void SetUpRewards(DifficultyModel difficulty) {
      var i = 0;
      foreach (var currency in MetaEconomyService.GetCurrenciesFor(field.CubicPos, difficulty))
        this.GetOrCreate(rewardsSlots, i++).SetUp(currency);
      this.HideRest(rewardsSlots, i);
    }

}

}
