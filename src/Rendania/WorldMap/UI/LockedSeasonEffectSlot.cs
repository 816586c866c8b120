/*
 * Shows one locked seasonal-effect slot as positive or negative. SetUp stores the polarity and
 * then picks the frame sprite and tint, the matching background and the icon from it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI {

public class LockedSeasonEffectSlot : MB {

    [SerializeField] Image frame;
    [SerializeField] Image icon;
    [SerializeField] GameObject positiveBG;
    [SerializeField] GameObject negativeBG;

    [Header("Manual Refs")]
    [SerializeField] Sprite positiveFrame;
    [SerializeField] Sprite negativeFrame;
    [SerializeField] Sprite positiveIcon;
    [SerializeField] Sprite negativeIcon;

    /// <summary>
    /// Read by every SetUp helper, so it must be stored before they run.
    /// </summary>
    bool isPositive;

    public void SetUp(bool isPositive) {
      this.isPositive = isPositive;
      SetUpFrame();
      SetUpBG();
      SetUpIcon();
      SetActive(true);
    }

    void SetUpFrame() {
      frame.sprite = GetFrameSprite();
      frame.color = GetFrameColor();
    }

    void SetUpBG() {
      // Exactly one of the two backgrounds is active at any time.
      positiveBG.SetActive(isPositive);
      negativeBG.SetActive(!isPositive);
    }

    void SetUpIcon() {
      icon.sprite = isPositive ? positiveIcon : negativeIcon;
    }

    Sprite GetFrameSprite() {
      if (!isPositive)
        return negativeFrame;
      return positiveFrame;
    }

    /// <summary>
    /// Positive slots get a light green tint and negative slots a light red one.
    /// </summary>
    Color GetFrameColor() {
      if (!isPositive)
        return Colors.LightRed;
      return Colors.LightGreen;
    }

    void EditorSetUp() {
      this.EnsureComponent(ref frame, "Frame");
      this.EnsureComponent(ref icon, "Icon");
      EnsureComponent(ref positiveBG, "PositiveBG");
      EnsureComponent(ref negativeBG, "NegativeBG");
    }

}

}
