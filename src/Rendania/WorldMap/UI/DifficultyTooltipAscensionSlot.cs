/*
 * Shows one ascension modifier in the difficulty tooltip: a localized "Ascension" label with the
 * slot's ordinal, and the modifier's short description.
 */
using Rendania.Model;
using Rendania.View;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI {

public class DifficultyTooltipAscensionSlot : MB {

    [SerializeField] TMP_Text label;
    [SerializeField] TMP_Text desc;

    public void SetUp(AscensionModifierModel model, int index) {
      // The ordinal is index + 1, so index 0 becomes "I" when Roman numerals are enabled.
      label.text = GetText(Texts.Ascension)
        + " "
        + (index + 1).ToRoman(TextsService.ShouldUseRoman());
      desc.text = model.shortDesc.Text;
      SetActive(true);
    }

    void EditorSetUp() {
      this.EnsureComponent(ref label);
      this.EnsureComponent(ref desc, "Desc");
    }

}

}
