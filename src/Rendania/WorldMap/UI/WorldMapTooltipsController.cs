/*
 * Drives world-map tooltips from pointer movement. Each move onto a field picks at most one
 * tooltip type through an ordered chain of checks, shows it at the shared anchor, and records it
 * as current so the previous one is force-hidden. Clicking a playable field hides the tooltip and
 * blocks pointer updates until the field preview closes. Custom-game and daily-challenge popup
 * requests hide the tooltip without locking.
 */
#nullable disable
using UniRx;
namespace Rendania.WorldMap.UI {
  public class WorldMapTooltipsController : WorldMB {
    [UnityEngine.SerializeField]
    private UnityEngine.RectTransform anchor;
    [UnityEngine.SerializeField]
    private TooltipSettingsOverride settings;
    /// <summary>
    /// The tooltip last shown, or null. Only SetToCurrent and Hide change it.
    /// </summary>
    private Tooltip current;
    /// <summary>
    /// Set by Lock and cleared by Release. While it is true, the Where filter drops pointer-move
    /// events before they reach OnPointerMovedOnField.
    /// </summary>
    private bool isLocked;
    private void Start() => PrepareForEvents();
    private void PrepareForEvents() {
      // Only pointer moves pass through the lock filter; clicks, preview-closed events and popup
      // requests always get through.
      WorldMB.WorldBlackboardService.OnPointerMovedOnField.Where(IsNotLocked).Subscribe(OnPointerMovedOnField).AddTo(this);
      WorldMB.WorldBlackboardService.OnPlayableFieldClicked.Subscribe(Lock).AddTo(this);
      WorldMB.WorldBlackboardService.OnFieldPreviewClosed.Subscribe(Release).AddTo(this);
      WorldMB.WorldBlackboardService.CustomGamePopupRequested.Subscribe(Hide).AddTo(this);
      WorldMB.WorldBlackboardService.DailyChallengePopupRequested.Subscribe(Hide).AddTo(this);
    }
    private void OnPointerMovedOnField(UnityEngine.Vector3Int cubicPos) {
      // Out-of-bounds or unrevealed positions, and any position while a storm is about to come,
      // hide the tooltip without reading the field.
      if (!InBounds(cubicPos) || !IsRevealed(cubicPos) || IsStormAboutToCome())
      {
        Hide();
      }
      else
      {
        WorldField field = WorldMB.WorldMapService.GetField(cubicPos);
        ShowField(field);
      }
    }
    private void ShowField(WorldField field) {
      // The first matching check wins. A capital field takes the city branch even if it also has a
      // modifier. Demo locking, reachability and playability are only checked for fields with no
      // city, modifier, event or faction. A field that fails every check hides the tooltip.
      if (IsCity(field))
        ShowCityTooltip(GetCityField(field));
      else if (IsModifier(field))
        ShowModifierTooltip(field);
      else if (IsEvent(field))
        ShowEventTooltip(field);
      else if (IsFactionLand(field))
        ShowFactionLand(field);
      else if (IsDemoLocked(GetBiome(field)))
        ShowDemoLocked(field);
      else if (CantReach(field))
        ShowCantReach(field);
      else if (CanPlayOn(field))
        ShowPlayableField(field);
      else
        Hide();
    }
    private bool IsCity(WorldField field) => field.IsCity() || field.IsCapitalField();
    private bool IsModifier(WorldField field) => field.State.modifier.IsNotNone();
    private bool IsEvent(WorldField field) => field.State.worldEvent.IsNotNone();
    private bool IsFactionLand(WorldField field) => field.State.faction.IsNotNone();
    private bool IsDemoLocked(BiomeModel biome) => MB.Build.isDemo && !biome.canBePickedInDemo;
    private bool CantReach(WorldField field) => !WorldMB.WorldMapService.HasAnyPathTo(field, null);
    private bool CanPlayOn(WorldField field) => WorldMB.WorldMapService.CanBePicked(field, null);
    private void ShowCityTooltip(WorldField field) {
      WorldFieldCityTooltip current = MB.TooltipsService.Get<WorldFieldCityTooltip>();
      current.Show(anchor, MB.WorldStateService.GetDisplayNameFor(field.CubicPos), field.State.faction, field.Biome, settings.settings);
      SetToCurrent(current);
    }
    private void ShowModifierTooltip(WorldField field) {
      WorldFieldModifierTooltip current = MB.TooltipsService.Get<WorldFieldModifierTooltip>();
      current.Show(anchor, GetModifier(field), settings.settings);
      SetToCurrent(current);
    }
    private void ShowEventTooltip(WorldField field) {
      // An event that cannot be reached shows the generic out-of-reach text instead of its own
      // name and description.
      if (!WorldMB.WorldMapService.CanReachEvent(field, null))
      {
        ShowCantReach(field);
      }
      else
      {
        Rendania.Model.WorldEventModel worldEvent = MB.Settings.GetWorldEvent(field.State.worldEvent);
        WorldFieldTextTooltip current = MB.TooltipsService.Get<WorldFieldTextTooltip>();
        current.Show(anchor, field, worldEvent.displayName.Text, worldEvent.description.Text, settings.settings);
        SetToCurrent(current);
      }
    }
    private void ShowFactionLand(WorldField field) {
      WorldFieldTextTooltip current = MB.TooltipsService.Get<WorldFieldTextTooltip>();
      current.Show(anchor, field, GetFactionName(field).Text, GetText("WorldUI_FieldTooltip_FactionLandDesc"), settings.settings);
      SetToCurrent(current);
    }
    private void ShowDemoLocked(WorldField field) {
      WorldFieldTextTooltip current = MB.TooltipsService.Get<WorldFieldTextTooltip>();
      current.Show(anchor, field, GetBiome(field).displayName.Text, GetText("WorldUI_FieldTooltip_DemoLocked"), settings.settings);
      SetToCurrent(current);
    }
    private void ShowCantReach(WorldField field) {
      WorldFieldTextTooltip current = MB.TooltipsService.Get<WorldFieldTextTooltip>();
      current.Show(anchor, field, GetBiome(field).displayName.Text, GetText("WorldUI_FieldTooltip_OutOfReach"), settings.settings);
      SetToCurrent(current);
    }
    private void ShowPlayableField(WorldField field) {
      WorldFieldTooltip current = MB.TooltipsService.Get<WorldFieldTooltip>();
      current.Show(anchor, field, settings.settings);
      SetToCurrent(current);
    }
    private Rendania.Model.ModifierModel GetModifier(WorldField field) => MB.Settings.GetModifier(field.State.modifier);
    private Rendania.Model.LocaText GetFactionName(WorldField field) => MB.Settings.GetFaction(field.State.faction).displayName;
    private BiomeModel GetBiome(WorldField field) => field.Biome;
    private bool InBounds(UnityEngine.Vector3Int cubicPos) => WorldMB.WorldMapService.InBounds(cubicPos);
    private bool IsRevealed(UnityEngine.Vector3Int cubicPos) => WorldMB.WorldMapService.IsRevealed(cubicPos, 1);
    /// <summary>
    /// Capital fields are redirected to the field at cubic position (0,0,0), so the city tooltip
    /// uses that field's name, faction and biome.
    /// </summary>
    private WorldField GetCityField(WorldField field) => field.IsCapitalField() ? WorldMB.WorldMapService.GetField(UnityEngine.Vector3Int.zero) : field;
    /// <summary>
    /// Show has already run on the new tooltip, so when the same instance comes back it is kept
    /// rather than force-hidden. A different instance first causes the previous current tooltip to
    /// be force-hidden.
    /// </summary>
    private void SetToCurrent(Tooltip tooltip) {
      if (tooltip == current)
        return;
      Hide();
      current = tooltip;
    }
    private void Hide() {
      current?.ForceHide();
      current = null;
    }
    /// <summary>
    /// Hides before locking so that no tooltip stays on screen while pointer moves are ignored.
    /// </summary>
    private void Lock() {
      Hide();
      isLocked = true;
    }
    private void Release() => isLocked = false;
    protected bool IsNotLocked() => !isLocked;
    private bool IsStormAboutToCome() => WorldMB.WorldCalendarService.IsStormAboutToCome();
    private void EditorSetUp() {
      this.EnsureComponent<TooltipSettingsOverride>(settings, out settings, null, 0);
      this.EnsureComponent<UnityEngine.RectTransform>(anchor, out anchor, "TooltipsAnchor", 0);
    }
  }
}
