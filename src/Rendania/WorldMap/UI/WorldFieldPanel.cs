/*
 * Fills the embark field panel for one world field. Show stores the field and difficulty, sets up
 * the summary and caravan panels, and lists the effects acting on the field once. It then runs
 * AdjustToDifficulty, which redraws only the parts that depend on difficulty: the summary, the
 * locked seasonal slots, the two season bars and the magnitude text. The embark screen calls
 * AdjustToDifficulty again each time the picked difficulty changes.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.View.HUD.SeasonConditions;
using Rendania.View.Menu.Pick;
using Rendania.WorldMap.UI.FieldPanel;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI {

public class WorldFieldPanel : WorldMB {

    [SerializeField] SummaryPanel summary;
    [SerializeField] CaravanPickPanel caravans;
    [SerializeField] TMP_Text magnitudeText;
    [SerializeField] List<EffectSlot> fieldEffects;

    [SerializeField] List<LockedSeasonEffectSlot> seasonsSlots;
    [SerializeField] List<DurationBar> bars;

    [Header("Bar Settings")]
    [SerializeField] DurationBarSettings barSettings;

    WorldField field;
    DifficultyModel difficulty;

    public void Show(WorldField field, DifficultyModel difficulty) {
      this.field = field;
      this.difficulty = difficulty;
      SetUpPanels();
      SetUpEffects();
      AdjustToDifficulty(difficulty);
    }

    public void AdjustToDifficulty(DifficultyModel difficulty) {
      this.difficulty = difficulty;
      summary.AdjustToDifficulty(difficulty);
      SetUpConditionalEffects();
      SetUpBars();
      SetUpTexts();
    }

    void SetUpPanels() {
      summary.SetUp(field, difficulty);
      caravans.SetUp();
    }

    /// <summary>
    /// Joins effects from world modifiers influencing this field's position with the biome's
    /// effects and early effects. Ordering by isPositive puts negative effects (false) before
    /// positive ones.
    /// </summary>
    void SetUpEffects() {
      var effects = MB.WorldStateService.GetModifiersInfluencing(field.CubicPos)
        .Select(m => MB.Settings.GetModifier(m).effect)
        .Concat(field.Biome.effects)
        .Concat(field.Biome.earlyEffects)
        .OrderBy(e => e.isPositive);
      var i = 0;
      foreach (var effect in effects)
        this.GetOrCreate(fieldEffects, i++).SetUp(effect, effect.isPositive);
      this.HideRest(fieldEffects, i);
    }

    /// <summary>
    /// Positive slots come first, then negative ones: 2 positive and 3 negative fill slots 0–1 as
    /// positive and 2–4 as negative, and any further slots are hidden.
    /// </summary>
    void SetUpConditionalEffects() {
      var i = 0;
      for (; i < difficulty.positiveEffects; i++)
        this.GetOrCreate(seasonsSlots, i).SetUp(true);
      for (; i < difficulty.positiveEffects + difficulty.negativeEffects; i++)
        this.GetOrCreate(seasonsSlots, i).SetUp(false);
      this.HideRest(seasonsSlots, i);
    }

    /// <summary>
    /// Bar 0 is the Drizzle bar and takes the negative-effect count, bar 1 is the Storm bar and
    /// takes the positive-effect count. Any bar past the first two is hidden.
    /// </summary>
    void SetUpBars() {
      this.GetOrCreate(bars, 0).SetUp(Season.Drizzle, 0, difficulty.negativeEffects, barSettings);
      this.GetOrCreate(bars, 1).SetUp(Season.Storm, difficulty.positiveEffects, 0, barSettings);
      this.HideRest(bars, 2);
    }

    void SetUpTexts() {
      magnitudeText.SetText(difficulty.effectsMagnitude);
    }

    /// <summary>
    /// Read from the world blackboard, not from the caravans panel.
    /// </summary>
    public EmbarkCaravanState GetPickedCaravan() => WorldBlackboardService.PickedCaravan.Value;

    void EditorSetUp() {
      this.EnsureComponent(ref summary, "Content/SummaryContent");
      this.EnsureComponent(ref caravans, "Content/ModifiersContent/CaravansContent");
      this.EnsureComponent(ref magnitudeText, "Content/ModifiersContent/SeasonalEffects/Magnitude/LevelText");
      this.EnsureArray(ref bars);
      this.EnsureArray(ref fieldEffects, "Content/ModifiersContent");
      this.EnsureArray(ref seasonsSlots);
    }

}

}
