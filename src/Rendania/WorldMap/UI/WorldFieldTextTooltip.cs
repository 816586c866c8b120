/*
 * General text tooltip. The controller supplies a header and description for event, faction-land,
 * demo-locked and unreachable fields. An extra panel names the faction targeting the field and the
 * years left. The field is stored first because the faction panel reads its cubic position.
 */
#nullable disable
namespace Rendania.WorldMap.UI {
  public class WorldFieldTextTooltip : Tooltip, ITooltip, IWorldObject, IObject {
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text headerText;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text descText;
    [UnityEngine.SerializeField]
    private TMPro.TMP_Text factionPanelDesc;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject factionPanelContent;
    private WorldField field;
    public void Show(
      UnityEngine.RectTransform target,
      WorldField field,
      string header,
      string desc,
      TooltipSettings settings)
    {
      this.field = field;
      SetUpName(header, desc);
      SetUpFactionPanel();
      AnimateShow(target, settings);
    }
    private void SetUpName(string header, string desc) {
      headerText.SetText(header);
      descText.SetText(desc);
    }
    private void SetUpFactionPanel() {
      // Fields that no faction targets hide the panel, so a reused tooltip does not keep an
      // earlier faction's text.
      if (!this.GetWorldMapService().IsFactionTarget(field.CubicPos))
      {
        factionPanelContent.SetActive(false);
      }
      else
      {
        FactionState factionTargeting = this.GetWorldMapService().GetFactionTargeting(field.CubicPos);
        Rendania.WorldMap.Model.FactionModel faction = MB.Settings.GetFaction(factionTargeting.model);
        // Years left is the target year minus the current world year; for example, target 12 in
        // year 9 gives 3.
        int yearsLeft = factionTargeting.targetYear - MB.WorldStateService.WorldState.year;
        factionPanelContent.SetActive(true);
        // The faction colour is passed as an RGB hex string without alpha, together with the name
        // and years, to fill the localized template.
        factionPanelDesc.text = GetText("WorldUI_FieldTooltip_FactionDesc", UnityEngine.ColorUtility.ToHtmlStringRGB(faction.color), faction.displayName, yearsLeft);
      }
    }
    protected override void EditorSetUp() {
      base.EditorSetUp();
      this.EnsureComponent<TMPro.TMP_Text>(headerText, out headerText, "Content/Name", 0);
      this.EnsureComponent<TMPro.TMP_Text>(descText, out descText, "Content/Desc", 0);
      EnsureComponent(factionPanelContent, out factionPanelContent, "Content/FactionPanel", 0);
      this.EnsureComponent<TMPro.TMP_Text>(factionPanelDesc, out factionPanelDesc, "Content/FactionPanel/Desc", 0);
    }
  }
}
