/*
 * Shows one upgrade's icon, name and bought marker. A level badge also appears when the upgrade is
 * not bought and its required level cannot be unlocked yet. A click asks the preview, through the
 * blackboard, to show this structure and upgrade.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI
{
  // An upgrade on the Citadel's panel: bought, ready to buy, or still locked; a click previews it.
  public class CapitalUpgradeSlot : WorldMB
  {
    [SerializeField] Button button;
    [SerializeField] Image icon;
    [SerializeField] TMP_Text nameText;
    [SerializeField] TMP_Text requirementText;
    [SerializeField] GameObject boughtMarker;

    CapitalStructureModel structure;
    CapitalUpgradeModel upgrade;

    void Start() => button.AddCallback(OnClick);

    public void SetUp(CapitalStructureModel structure, CapitalUpgradeModel upgrade)
    {
      this.structure = structure;
      this.upgrade = upgrade;
      icon.sprite = upgrade.icon;
      nameText.text = upgrade.displayName.Text;
      boughtMarker.SetActive(CapitalService.IsUnlocked(upgrade));
      SetUpRequirement();
      // The slot activates itself, so a reused slot that was hidden earlier reappears.
      SetActive(true);
    }

    void SetUpRequirement()
    {
      // A bought upgrade never shows the requirement, even if the level rule would lock it. An
      // unbought one shows the requirement only while CanUnlockUpgradesFromLevel returns false.
      var isLocked = !CapitalService.IsUnlocked(upgrade) && !CapitalService.CanUnlockUpgradesFromLevel(upgrade.requiredLevel);
      requirementText.SetActive(isLocked);
      if (isLocked)
        requirementText.text = GetText(Texts.UI.CapitalUpgradeLevelBadge.LevelText, upgrade.requiredLevel);
    }

    void OnClick() =>
      WorldBlackboardService.CapitalUpgradPreviewRequested.OnNext(new CapitalUpgradePreviewRequest(structure, upgrade));

    void EditorSetUp()
    {
      this.EnsureComponent(button, out button);
      this.EnsureComponent(icon, out icon, "Icon");
      this.EnsureComponent(nameText, out nameText, "Name");
      this.EnsureComponent(requirementText, out requirementText, "Requirement");
      this.EnsureComponent(boughtMarker, out boughtMarker, "Bought");
    }
  }
}
