/*
 * Fills and shows a tooltip describing one difficulty level for a biome. Both Show overloads store
 * the difficulty, the biome's difficulty config and its seasons config in fields. Show then fills
 * the name and description, the stat texts, the seasonal-effects block and the ascension-modifier
 * slots from those fields, and only then starts the show animation. The private helpers rely on
 * those fields, so they are only valid after Show has assigned them. The seasonal-effects flag
 * sets the panel's base height, and the slot count is then given to the vertical resizer.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

public class DifficultyTooltip : Tooltip {

    [SerializeField] TMP_Text nameText;
    [SerializeField] TMP_Text descText;
    [SerializeField] TMP_Text preparationPoints;
    [SerializeField] TMP_Text negativeEffects;
    [SerializeField] TMP_Text positiveEffects;
    [SerializeField] TMP_Text effectsRange;
    [SerializeField] TMP_Text hostilityMultiplayer;
    [SerializeField] TMP_Text maxHostility;
    [SerializeField] GameObject seasonalEffectsLine;
    [SerializeField] SimpleVerticalResizer resizer;
    [SerializeField] List<DifficultyTooltipAscensionSlot> ascensionSlots;

    [Header("Settings")]
    [SerializeField] float defaultBaseHeight = 345;
    [SerializeField] float noSeasonalEffectsBaseHeight = 258;

    /// <summary>
    /// Set by Show and read by every helper below, so Show must store them before it calls any
    /// SetUp method.
    /// </summary>
    DifficultyModel difficulty;
    BiomeDifficultyConfig config;
    SeasonsConfig seasonsConfig;

    /// <summary>
    /// Convenience overload that takes both the seasons config and the difficulty config from the
    /// biome.
    /// </summary>
    public void Show(RectTransform target, TooltipSettings settings, DifficultyModel difficulty, BiomeModel biome,
        bool showSeasonalEffects = true) {
      Show(target,
        settings,
        difficulty,
        biome.seasons,
        biome.difficulty,
        showSeasonalEffects
      );
    }

    public void Show(RectTransform target,
        TooltipSettings settings,
        DifficultyModel difficulty,
        SeasonsConfig seasonsConfig,
        BiomeDifficultyConfig config,
        bool showSeasonalEffects = true) {
      this.difficulty = difficulty;
      this.config = config;
      this.seasonsConfig = seasonsConfig;

      SetUpTexts();
      SetUpStatues();
      SetUpSeasonalEffects(showSeasonalEffects);
      SetUpSlots();
      AnimateShow(target, settings);
    }

    void SetUpTexts() {
      nameText.SetText(difficulty.GetDisplayName());
      descText.SetText(difficulty.GetDescription());
    }

    void SetUpStatues() {
      // Hostility is looked up separately for each of the two texts below, through GetHostility.
      preparationPoints.SetText(RichTextService.GetFormatedCounter(difficulty.preparationPointsBonus));
      negativeEffects.SetText(difficulty.negativeEffects.ToString());
      positiveEffects.SetText(difficulty.positiveEffects.ToString());
      effectsRange.SetText(GetEffectsRangeText());
      hostilityMultiplayer.SetText($"x{GetHostility().multiplayer}");
      maxHostility.SetText(GetHostility().levels.Length.ToString());
    }

    /// <summary>
    /// When false, the three seasonal stat rows and their separator line are hidden, and the base
    /// height drops from defaultBaseHeight to noSeasonalEffectsBaseHeight (345 and 258 by default).
    /// </summary>
    void SetUpSeasonalEffects(bool show) {
      negativeEffects.SetParentActive(show);
      positiveEffects.SetParentActive(show);
      effectsRange.SetParentActive(show);
      seasonalEffectsLine.SetActive(show);
      resizer.SetBaseHeight(show ? defaultBaseHeight : noSeasonalEffectsBaseHeight);
    }

    /// <summary>
    /// Looks up this difficulty's entry in the biome config each time it is called.
    /// </summary>
    HostilityDifficulty GetHostility() => config.GetDataFor(difficulty).hostility;

    /// <summary>
    /// Merges simple and conditional effects into (cost, label) pairs and sorts them by cost
    /// ascending, so with costs 3, 1 and 5 the text is "label of 1 - label of 5". The seasons
    /// config needs at least one effect, because First throws on an empty sequence.
    /// </summary>
    string GetEffectsRangeText() {
      var effects = seasonsConfig.simpleEffects
        .Select(se => new KeyValuePair<int, LabelModel>(se.difficultyCost, se.costLabel))
        .Concat(seasonsConfig.conditionalEffects
          .Select(ce => new KeyValuePair<int, LabelModel>(ce.difficultyCost, ce.costLabel))
        )
        .OrderBy(pair => pair.Key);
      return $"{effects.First().Value} - {effects.Last().Value}";
    }

    /// <summary>
    /// Only ascension difficulties get slots, and hidden modifiers are skipped without using an
    /// index, so modifiers [shown, hidden, shown] fill slots 0 and 1. For any other difficulty i
    /// stays 0 and every slot is hidden.
    /// </summary>
    void SetUpSlots() {
      var i = 0;
      if (difficulty.isAscension) {
        foreach (var modifier in difficulty.modifiers) {
          if (!modifier.isShown)
            continue;

          // The slot is fetched with i before the post-increment passes the same i to SetUp, so
          // slot index and displayed index match.
          this.GetOrCreate(ascensionSlots, i).SetUp(modifier, i++);
        }
      }

      // The resizer is given the number of filled slots, after SetUpSeasonalEffects has already
      // set its base height in Show.
      resizer.Resize(i);
      this.HideRest(ascensionSlots, i);
    }

    /// <summary>
    /// Falls back to a localized "no modifiers" text when the difficulty has no modifiers,
    /// otherwise uses the short description of the last modifier.
    /// </summary>
    string GetDifficultyDesc() {
      if (difficulty.modifiers.Length == 0)
        return GetText("WorldUI_FieldPanel_Difficulty_NoModifiers");

      return difficulty.modifiers.Last().shortDesc.Text;
    }

    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent(ref resizer);
      this.EnsureComponent(ref descText, "Desc");
      this.EnsureComponent(ref nameText, "Name");
      this.EnsureComponent(ref preparationPoints, "StatusTexts/PreparationPoints/Status");
      EnsureComponent(ref seasonalEffectsLine, "StatusTexts/SeasonalEffectsLine");
      this.EnsureComponent(ref negativeEffects, "StatusTexts/NegativeEffects/Status");
      this.EnsureComponent(ref positiveEffects, "StatusTexts/PositiveEffects/Status");
      this.EnsureComponent(ref effectsRange, "StatusTexts/EffectsRange/Status");
      this.EnsureComponent(ref hostilityMultiplayer, "StatusTexts/HostilityMultiplayer/Status");
      this.EnsureComponent(ref maxHostility, "StatusTexts/MaxHostility/Status");
      this.EnsureArray(ref ascensionSlots);
    }

}

}
