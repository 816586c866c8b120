/*
 * Tooltip for a playable field. The header shows the biome name, and the effect list combines
 * active modifiers with the biome's effects. The foot lists meta currencies for the field at the
 * last picked difficulty, and a faction panel appears when a faction targets the field. Both slot
 * lists are reused by index through GetOrCreate, with HideRest given the filled count.
 */
#nullable disable
namespace Rendania.WorldMap.UI {
  public class WorldFieldTooltip : Tooltip, ITooltip, IWorldObject, IObject {
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text nameText;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text factionPanelDesc;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject factionPanelContent;
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<Rendania.View.HUD.EffectSlot> fieldEffects;
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<MetaCurrencySlot> metaCurrenciesSlots;
    private WorldField field;
    public void Show(UnityEngine.RectTransform target, WorldField field, TooltipSettings settings) {
      this.field = field;
      SetUpHeader();
      SetUpEffects();
      SetUpFoot();
      SetUpFactionPanel();
      AnimateShow(target, settings);
    }
    private void SetUpHeader() => nameText.SetText(field.Biome.displayName);
    private void SetUpEffects() {
      // Effects are gathered as modifier effects, then biome effects, then early effects, and
      // sorted by isPositive. False sorts before true and OrderBy is stable, so negative effects
      // come first and each group keeps that source order. For example, [modifier +, biome −,
      // early +] becomes [biome −, modifier +, early +].
      System.Linq.IOrderedEnumerable<Rendania.Model.EffectModel> effectModels = System.Linq.Enumerable.OrderBy<Rendania.Model.EffectModel, bool>(System.Linq.Enumerable.Concat<Rendania.Model.EffectModel>(System.Linq.Enumerable.Concat<Rendania.Model.EffectModel>(System.Linq.Enumerable.Select<string, Rendania.Model.EffectModel>((System.Collections.Generic.IEnumerable<string>) MB.WorldStateService.GetModifiersInfluencing(field.CubicPos), m => MB.Settings.GetModifier(m).effect), (System.Collections.Generic.IEnumerable<Rendania.Model.EffectModel>) field.Biome.effects), (System.Collections.Generic.IEnumerable<Rendania.Model.EffectModel>) field.Biome.earlyEffects), e => e.isPositive);
      var index = 0;
      foreach (Rendania.Model.EffectModel effectModel in effectModels)
        this.GetOrCreate<Rendania.View.HUD.EffectSlot>(fieldEffects, index++).SetUp(effectModel, effectModel.isPositive);
      this.HideRest<Rendania.View.HUD.EffectSlot>(fieldEffects, index);
    }
    private void SetUpFoot() {
      var index = 0;
      // The currencies depend on both the position and the difficulty found by
      // GetLastPickedDifficulty.
      foreach (Rendania.Model.MetaCurrency currency in MB.MetaEconomyService.GetCurrenciesFor(field.CubicPos, GetLastPickedDifficulty()))
        this.GetOrCreate<MetaCurrencySlot>(metaCurrenciesSlots, index++).SetUp(currency, false);
      this.HideRest<MetaCurrencySlot>(metaCurrenciesSlots, index);
    }
    private void SetUpFactionPanel() {
      // Hiding the panel when no faction targets the field keeps a reused tooltip from showing an
      // earlier faction.
      if (!this.GetWorldMapService().IsFactionTarget(field.CubicPos))
      {
        factionPanelContent.SetActive(false);
      }
      else
      {
        FactionState factionTargeting = this.GetWorldMapService().GetFactionTargeting(field.CubicPos);
        Rendania.WorldMap.Model.FactionModel faction = MB.Settings.GetFaction(factionTargeting.model);
        // Years left is targetYear minus the current year; for example, target 15 in year 11 gives
        // 4.
        int yearsLeft = factionTargeting.targetYear - MB.WorldStateService.WorldState.year;
        factionPanelContent.SetActive(true);
        factionPanelDesc.text = GetText("WorldUI_FieldTooltip_FactionDesc", UnityEngine.ColorUtility.ToHtmlStringRGB(faction.color), faction.displayName, yearsLeft);
      }
    }
    /// <summary>
    /// Matches difficulties by index against the saved lastPickedDifficlty. FirstOrDefault yields
    /// null when none matches, and that null is then passed on to GetCurrenciesFor.
    /// </summary>
    private Rendania.Model.DifficultyModel GetLastPickedDifficulty() => System.Linq.Enumerable.FirstOrDefault<Rendania.Model.DifficultyModel>((System.Collections.Generic.IEnumerable<Rendania.Model.DifficultyModel>) MB.Settings.difficulties, d => d.index == MB.MetaStateService.Gameplay.lastPickedDifficlty);
    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent<TMPro.TMP_Text>(nameText, out nameText, "Content/Header/Name", 0);
      EnsureComponent(factionPanelContent, out factionPanelContent, "Content/FactionPanel", 0);
      this.EnsureComponent<TMPro.TMP_Text>(factionPanelDesc, out factionPanelDesc, "Content/FactionPanel/Desc", 0);
      this.EnsureArray<Rendania.View.HUD.EffectSlot>(fieldEffects, out fieldEffects, null, 0);
      this.EnsureArray<MetaCurrencySlot>(metaCurrenciesSlots, out metaCurrenciesSlots, null, 0);
    }
  }
}
