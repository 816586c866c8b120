/*
 * Shows the water left of one type against total tank capacity, as a counter text and as a fill
 * bar tinted in the water's colour. Both values come from RainpunkService and are read separately
 * for the text and the bar.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
public class WaterTankBar : GameMB {
    [SerializeField] TMP_Text tankCounter;
    [SerializeField] Image bar;

    public void SetUp(WaterModel water) {
        SetUpConter(water);
        SetUpBar(water);
    }

    void SetUpConter(WaterModel water) {
        tankCounter.text = GetText("GameUI_ExtractorPanel_TankCapacity", RainpunkService.CountWaterLeft(water),
            RainpunkService.CountTanksCapacity(water));
    }

    void SetUpBar(WaterModel water) {
        bar.color = water.color;
        bar.fillAmount = GetBarFillRate(water);
    }

    float GetBarFillRate(WaterModel water) {
        var bars = RainpunkService.CountWaterLeft(water);
        var max = RainpunkService.CountTanksCapacity(water);

        // Water above capacity is clamped to a full bar, e.g. 12 of 10 gives 1.
        if (bars > max) {
            return 1f;
        }

        // A capacity of zero gives an empty bar instead of dividing by zero; otherwise, e.g., 3 of
        // 12 gives 0.25.
        return max == 0 ? 0f : (float) bars / max;
    }

    void EditorSetUp() {
        EnsureComponent(tankCounter, out tankCounter, "Label/Text");
        EnsureComponent(bar, out bar, "Fill");
    }
}
}
