/*
 * Tooltip showing a capital structure's icon, name, current level from the capital service, and
 * description. Show records which structure it belongs to, so Hide closes the tooltip only when
 * asked for that same structure. The show delay comes from the tooltips config.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Rendania.WorldMap.UI
{
  public class CapitalStructureTooltip : WorldTooltip, IWorldObject, IObject
  {
    [SerializeField] Image icon;
    [SerializeField] TMP_Text nameText;
    [SerializeField] TMP_Text levelText;
    [SerializeField] TMP_Text descText;

    CapitalStructureModel model;

    public void Show(CapitalStructureModel model, Transform target, TooltipSettings settings)
    {
      // The model has to be stored before the set-up calls, because they all read it.
      this.model = model;
      SetUpIcon();
      SetUpTexts();
      AnimateShow(target, settings);
    }

    void SetUpIcon() => icon.sprite = model.icon;
    void SetUpTexts()
    {
      nameText.text = model.displayName.Text;
      levelText.text = GetText("WorldUI_CapitalStructure_Level", GetBuildingLevel());
      descText.text = model.GetDesc();
    }

    int GetBuildingLevel() => this.GetCapitalService().GetStructureLevel(model);

    protected override float GetShowDelay() => MB.Settings.tooltipsConfig.capitalStructureDelay;
    public void Hide(CapitalStructureModel model)
    {
      // A hide request for a different structure is ignored, so a late hide does not close a
      // tooltip that a newer Show opened.
      if (this.model != model)
      {
        return;
      }

      ForceHide();
    }

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(icon, out icon, "IconParent/Mask/Icon");
      this.EnsureComponent(nameText, out nameText, "Name");
      this.EnsureComponent(levelText, out levelText, "Label");
      this.EnsureComponent(descText, out descText, "Desc");
    }
  }
}
