/*
 * Tooltip for city and capital fields. It shows the given name, and when a faction is set, that
 * faction's label and town icon. When trade routes are enabled, it also lists the biome's wanted
 * goods in a grid whose padding shrinks when the list is empty. Show stores its arguments in
 * fields first because the setup steps read them from there.
 */
#nullable disable
namespace Rendania.WorldMap.UI {
  public class WorldFieldCityTooltip : Tooltip, ITooltip {
    [UnityEngine.SerializeField]
    private UnityEngine.Sprite deafultIcon;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image icon;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text nameText;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text labelText;
    [UnityEngine.SerializeField]
    private Rendania.View.GridLayout gridLayout;
    [UnityEngine.SerializeField]
    private System.Collections.Generic.List<WantedGoodSlot> wantedGoods;
    [UnityEngine.HeaderAttribute("Settings")]
    [UnityEngine.SerializeField]
    private float defaultPadding = 85f;
    [UnityEngine.SerializeField]
    private float noTradeRoutesPadding = 35f;
    [UnityEngine.HeaderAttribute("Manual Refs")]
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject[] tradeRoutesElements;
    private string displayName;
    private string faction;
    private BiomeModel biome;
    public void Show(
      UnityEngine.RectTransform target,
      string displayName,
      string faction,
      BiomeModel biome,
      TooltipSettings settings)
    {
      this.displayName = displayName;
      this.faction = faction;
      this.biome = biome;
      SetUpTexts();
      SetUpIcon();
      SetUpSlots();
      AnimateShow(target, settings);
    }
    /// <summary>
    /// Falls back to deafultIcon when the faction is none. The label likewise becomes empty, so a
    /// reused tooltip keeps nothing from an earlier faction.
    /// </summary>
    private void SetUpIcon() => icon.sprite = IsFaction() ? GetFaction().townIcon : deafultIcon;
    private void SetUpTexts() {
      nameText.text = displayName;
      labelText.text = IsFaction() ? GetFaction().displayName.Text : "";
    }
    private void SetUpSlots() {
      var index = 0;
      // With trade routes off, no slot is filled, index stays 0 and HideRest receives 0.
      if (AreTradeRoutesActive())
      {
        foreach (Rendania.Model.GoodModel wantedGood in biome.wantedGoods)
          this.GetOrCreate<WantedGoodSlot>(wantedGoods, index++).SetUp(wantedGood);
      }
      foreach (UnityEngine.GameObject gameObject in tradeRoutesElements)
        gameObject.SetActive(AreTradeRoutesActive());
      this.HideRest<WantedGoodSlot>(wantedGoods, index);
      // The active count picks the padding. Zero goods, whether from disabled trade routes or a
      // biome with no wanted goods, uses noTradeRoutesPadding (35 by default). Two goods use
      // defaultPadding (85).
      Resize(index);
    }
    private bool AreTradeRoutesActive() => MB.MetaPerksService.AreTradeRoutesEnabled();
    private void Resize(int activeGoods) {
      gridLayout.SetYResizePadding(activeGoods > 0 ? defaultPadding : noTradeRoutesPadding);
      // Rebuild receives the whole slot list, hidden entries included.
      gridLayout.Rebuild<WantedGoodSlot>((System.Collections.Generic.IEnumerable<WantedGoodSlot>) wantedGoods);
    }
    private bool IsFaction() => faction.IsNotNone();
    private Rendania.WorldMap.Model.FactionModel GetFaction() => MB.Settings.GetFaction(faction);
    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent<UnityEngine.UI.Image>(icon, out icon, "Content/Icon", 0);
      this.EnsureComponent<TMPro.TMP_Text>(nameText, out nameText, "Content/Name", 0);
      this.EnsureComponent<TMPro.TMP_Text>(labelText, out labelText, "Content/Label", 0);
      this.EnsureComponent<Rendania.View.GridLayout>(gridLayout, out gridLayout, "Content/WantedGoods", 0);
      this.EnsureArray<WantedGoodSlot>(wantedGoods, out wantedGoods, null, 0);
    }
  }
}
